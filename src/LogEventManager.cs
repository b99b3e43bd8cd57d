/*
 * Forwards tracking events to the Tracking singleton: login and custom registration with the
 * current player's id, named behavior events with a property dictionary, and ad-show results.
 * Register_Event and CustomRegister_Event read PlayerModel.Ins.PlayerInfo, so player data must be
 * loaded before either is called. The extern declarations bind to functions linked into the native
 * app through __Internal.
 */
using ByteDance.Union;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

public class LogEventManager : MonoBehaviour
{
    [DllImport("__Internal")]
    private static extern void outputAppendString(string str1, string str2);

    [DllImport("__Internal")]
    private static extern void sysregister(string userId);

    [DllImport("__Internal")]
    private static extern void retention(string userId);

    [DllImport("__Internal")]
    private static extern void behavior(string bev);

    [DllImport("__Internal")]
    private static extern void purchase(string bev);

    [DllImport("__Internal")]
    private static extern void customregister(string userId);

    [DllImport("__Internal")]
    private static extern void MuteMusic1();

    [DllImport("__Internal")]
    private static extern void MuteMusic2();

    public void OutPut()
    {
    }
    public void Register_Event()
    {
        // Sends a login with only the user id; the other two arguments are passed as null.
        Tracking.Instance.login(PlayerModel.Ins.PlayerInfo.userId, null, null);
    }

    public void Retention_Event()
    {
    }

    public void Behavior_Event(string bev, Dictionary<string, object> dict)
    {
        // bev names the event and dict supplies its properties as given.
        Tracking.Instance.setEvent(bev, dict);
    }

    public void Purchase_Event(string bev)
    {
    }

    public void CustomRegister_Event()
    {
        Tracking.Instance.register(PlayerModel.Ins.PlayerInfo.userId);
    }

    public void ShowAds_Event(string adPlatform, string Id, bool playSuccess)
    {
        // RewardAd calls this when an ad is shown, passing the mediation sub-channel, the reward
        // code id and true.
        Tracking.Instance.setTrackAdShow(adPlatform, Id, playSuccess);
    }

}
