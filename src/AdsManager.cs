/*
 * Rewarded ads through RewardAd. ShowAd loads a video, shows it once loaded and ends with exactly
 * one of the caller's callbacks: onReward when the ad closes after a valid reward and no skip,
 * onNoReward when it closes otherwise, onFail when it fails, is not loaded within LoadTimeout
 * seconds of unscaled time, or another ad is still running. The start (shown 1 / failed 0) and the
 * end (rewarded 1 / not 0) go to BIManager.
 */
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// RewardAd acts on SDK callbacks only on this thread (set by Trunk).
    /// </summary>
    public static int MainThreadId;

    private const float LoadTimeout = 30f;

    private class AdRequest
    {
        public string Position;
        public Action OnReward;
        public Action OnFail;
        public Action OnNoReward;
        public bool Shown;
        public bool Skipped;
        public float Waited;
    }

    private RewardAd rewardAd = new RewardAd();
    private AdRequest current;

    public void ShowAd(Action onReward, string position, Action onFail = null, Action onNoReward = null)
    {
        if (current != null)
        {
            Debug.Log("Ad still running: " + current.Position);
            onFail?.Invoke();
            return;
        }
        AdRequest request = new AdRequest();
        request.Position = position;
        request.OnReward = onReward;
        request.OnFail = onFail;
        request.OnNoReward = onNoReward;
        current = request;

        if (rewardAd.rewardAd != null)
        {
            rewardAd.rewardAd.Dispose();
            rewardAd.rewardAd = null;
        }
        rewardAd.CanGetReward = false;
        rewardAd.showCallBack = OnShowResult;
        rewardAd.LoadReward(RewardAd.rewardId);
    }

    private void Update()
    {
        if (current == null || current.Shown)
        {
            return;
        }
        if (rewardAd.rewardAd != null)
        {
            current.Shown = true;
            Game.Trunk.BIMgr.AdStartAction(current.Position, 1);
            rewardAd.ShowReward();
            return;
        }
        current.Waited += Time.unscaledDeltaTime;
        if (current.Waited >= LoadTimeout)
        {
            Debug.Log("Ad load timed out: " + current.Position);
            Finish(false, false);
        }
    }

    private void OnShowResult(ShowAdRes res)
    {
        if (current == null)
        {
            return;
        }
        switch (res)
        {
            case ShowAdRes.Skip:
                // the close that follows decides; a skipped ad gives no reward
                current.Skipped = true;
                break;
            case ShowAdRes.Finished:
                Finish(true, !current.Skipped && rewardAd.CanGetReward);
                break;
            default:
                Finish(false, false);
                break;
        }
    }

    private void Finish(bool ended, bool rewarded)
    {
        AdRequest request = current;
        current = null;
        rewardAd.CanGetReward = false;
        if (request.Shown)
        {
            Game.Trunk.BIMgr.AdFinishAction(request.Position, rewarded ? 1 : 0);
        }
        else
        {
            Game.Trunk.BIMgr.AdStartAction(request.Position, 0);
        }
        if (rewarded)
        {
            request.OnReward?.Invoke();
        }
        else if (ended)
        {
            request.OnNoReward?.Invoke();
        }
        else
        {
            request.OnFail?.Invoke();
        }
    }
}
