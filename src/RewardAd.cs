/*
 * Loads and shows one rewarded video at a time through the Pangle SDK and reports outcomes to the
 * caller through showCallBack. LoadReward requests an ad, and RewardVideoAdListener stores it in
 * rewardAd when it arrives. ShowReward plays the ad only if one is stored, attaching
 * RewardAdInteractionListener. That listener sets CanGetReward when a reward arrives, and on close
 * disposes the ad and reports Finished. Because rewardAd is cleared on close, each new show needs
 * a new load. Most handlers act only when called on the thread whose id matches
 * AdsManager.MainThreadId; calls from any other thread are ignored.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

using ByteDance.Union;
using ByteDance.Union.Mediation;

public class RewardAd
{
    /// <summary>
    /// Static code id sent with ad-show analytics; LoadReward takes its code id as an argument
    /// instead.
    /// </summary>
    public static string rewardId = "YOUR_REWARD_CODE_ID";
    /// <summary>
    /// Counts load and playback failures; it is only incremented here.
    /// </summary>
    public int tryCount;
    public RewardVideoAd rewardAd;
    public Action<ShowAdRes> showCallBack;
    /// <summary>
    /// Set by OnRewardArrived and not reset on close, so it keeps its last value into the next
    /// show.
    /// </summary>
    public bool CanGetReward;

    public void LoadReward(string rewardid)
    {
        // Vertical 1080x1920 slot, with mediation muted and bid notification on.
        AdSlot rewardVideoAdSlot = new AdSlot.Builder()
                .SetCodeId(rewardid)
                .SetOrientation(AdOrientation.Vertical)
                .SetImageAcceptedSize(1080, 1920)
                 .SetMediationAdSlot(new MediationAdSlot.Builder()
                     .SetMuted(true)
                     .SetBidNotify(true)
                     .Build())
                .Build();
        // The listener gets this instance, so its callbacks write back into rewardAd and
        // showCallBack.
        SDK.CreateAdNative().LoadRewardVideoAd(rewardVideoAdSlot, new RewardVideoAdListener(this),true);
    }

    public void ShowReward()
    {
        // With no loaded ad nothing happens, and showCallBack is never called.
        if(rewardAd != null)
        {
            rewardAd.SetRewardAdInteractionListener(new RewardAdInteractionListener(this),true);
            rewardAd.SetRewardPlayAgainController(new RewardAdPlayAgainController(), true);
            rewardAd.ShowRewardVideoAd();
        }
    }

    /// <summary>
    /// Logs the shown, best, bidding, cached and load info from the current ad's mediation manager,
    /// and reports the shown ad's sub-channel to LogEventMgr. It needs rewardAd to be set.
    /// </summary>
    static void LogMediationInfo(RewardAd rewardAd)
    {
        MediationAdEcpmInfo showEcpm = rewardAd.rewardAd.GetMediationManager().GetShowEcpm();
        if (showEcpm != null)
        {
            LogUtils.LogMediationAdEcpmInfo(showEcpm, "GetShowEcpm");

            //广告统计（展示）
            Game.Trunk.LogEventMgr.ShowAds_Event(showEcpm.subChannel, rewardId, true);
        }

        MediationAdEcpmInfo bestEcpm = rewardAd.rewardAd.GetMediationManager().GetBestEcpm();
        if (bestEcpm != null)
        {
            LogUtils.LogMediationAdEcpmInfo(bestEcpm, "GetBestEcpm");
        }

        List<MediationAdEcpmInfo> multiBiddingList = rewardAd.rewardAd.GetMediationManager().GetMultiBiddingEcpm();
        foreach (var item in multiBiddingList)
        {
            LogUtils.LogMediationAdEcpmInfo(item, "GetMultiBiddingEcpm");
        }

        List<MediationAdEcpmInfo> cacheList = rewardAd.rewardAd.GetMediationManager().GetCacheList();
        foreach (var item in cacheList)
        {
            LogUtils.LogMediationAdEcpmInfo(item, "GetCacheList");
        }

        List<MediationAdLoadInfo> loadInfoList = rewardAd.rewardAd.GetMediationManager().GetAdLoadInfo();
        foreach (var item in loadInfoList)
        {
            LogUtils.LogAdLoadInfo(item);
        }
    }

    public sealed class RewardVideoAdListener : IRewardVideoAdListener
    {
        private RewardAd rewardAd;
        public RewardVideoAdListener(RewardAd rewardAd)
        {
            this.rewardAd = rewardAd;
        }
        public void OnError(int code, string message)
        {
            // An error arriving on any other thread changes neither tryCount nor the caller's
            // state.
            if (System.Threading.Thread.CurrentThread.ManagedThreadId == AdsManager.MainThreadId)
            {
                rewardAd.tryCount += 1;
                rewardAd.showCallBack?.Invoke(ShowAdRes.LoadFailed);
            }
        }

        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            if (System.Threading.Thread.CurrentThread.ManagedThreadId == AdsManager.MainThreadId)
            {
                // Stores the loaded ad; ShowReward does nothing until this has run.
                rewardAd.rewardAd = ad;
            }
        }
        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
        { }
        public void OnRewardVideoCached()
        {
        }
        public void OnRewardVideoCached(RewardVideoAd ad)
        {
        }
    }

    public sealed class RewardAdInteractionListener : IRewardAdInteractionListener
    {
        private RewardAd rewardAd;
        public RewardAdInteractionListener(RewardAd rewardAd)
        {
            this.rewardAd = rewardAd;
        }
        public void OnAdShow()
        {
            // Unlike the handlers guarded by AdsManager.MainThreadId, this logging runs on
            // whatever thread the show event arrives on.
            LogMediationInfo(rewardAd);
        }
        public void OnAdVideoBarClick()
        {
        }
        public void OnAdClose()
        {
            if (System.Threading.Thread.CurrentThread.ManagedThreadId == AdsManager.MainThreadId)
            {
                if(rewardAd.rewardAd != null)
                {
                    // Disposing and clearing the ad here means the next ShowReward needs a fresh
                    // LoadReward first.
                    rewardAd.rewardAd.Dispose();
                    rewardAd.rewardAd = null;
                }
                // Finished is reported on close whether or not a reward was granted; CanGetReward
                // tells the two apart.
                rewardAd.showCallBack?.Invoke(ShowAdRes.Finished);
            }
        }

        public void OnVideoSkip()
        {
            if (System.Threading.Thread.CurrentThread.ManagedThreadId == AdsManager.MainThreadId)
            {
                // Skip is reported to the caller, but the ad stays stored until close.
                rewardAd.showCallBack?.Invoke(ShowAdRes.Skip);
            }
        }

        public void OnVideoComplete()
        {
        }
        public void OnVideoError()
        {
            if (System.Threading.Thread.CurrentThread.ManagedThreadId == AdsManager.MainThreadId)
            {
                // Playback errors count toward tryCount like load errors, but report Failed rather
                // than LoadFailed.
                rewardAd.tryCount += 1;
                rewardAd.showCallBack?.Invoke(ShowAdRes.Failed);
            }
        }
        public void OnRewardArrived(bool isRewardValid, int rewardType, IRewardBundleModel extraInfo)
        {
            if (System.Threading.Thread.CurrentThread.ManagedThreadId == AdsManager.MainThreadId)
            {
                // Each reward callback overwrites CanGetReward, so an invalid one after a valid
                // one clears it.
                if (isRewardValid)
                {
                    rewardAd.CanGetReward = true;
                }
                else
                {
                    rewardAd.CanGetReward = false;
                }
            }
        }
    }

    public sealed class RewardAdPlayAgainController : IRewardAdPlayAgainController
    {
        public void GetPlayAgainCondition(int nextPlayAgainCount, Action<PlayAgainCallbackBean> callback)
        {
            Debug.Log("CSJM_Unity Reward GetPlayAgainCondition");
            Example.MNextPlayAgainCount = nextPlayAgainCount;
            // Always allows another play, labeled with the next play count, e.g. a count of 2
            // gives "2倍".
            var playAgainCallbackBean = new PlayAgainCallbackBean(true, "金币", nextPlayAgainCount + "倍");
            callback?.Invoke(playAgainCallbackBean);
        }
    }

    /// <summary>
    /// Listener for a repeat play. It only logs each event, with whether it arrived on the main
    /// thread, and changes no RewardAd state.
    /// </summary>
    public sealed class RewardAgainAdInteractionListener : IRewardAdInteractionListener
    {
        private AdsManager adsManager;
        public RewardAgainAdInteractionListener(AdsManager adsManager)
        {
            this.adsManager = adsManager;
        }
        public void OnAdShow()
        {
            Debug.Log("CSJM_Unity " + $"again rewardVideoAd show on main thread: {Thread.CurrentThread.ManagedThreadId == Example.MainThreadId}");
        }
        public void OnAdVideoBarClick()
        {
            Debug.Log("CSJM_Unity " + $"again rewardVideoAd bar click on main thread: {Thread.CurrentThread.ManagedThreadId == Example.MainThreadId}");
        }
        public void OnAdClose()
        {
            Debug.Log("CSJM_Unity OnAdClose");
        }
        public void OnVideoSkip()
        {
            Debug.Log("CSJM_Unity " + $"again rewardVideoAd skip on main thread: {Thread.CurrentThread.ManagedThreadId == Example.MainThreadId}");
        }

        public void OnVideoComplete()
        {
            Debug.Log("CSJM_Unity " + $"again rewardVideoAd complete on main thread: {Thread.CurrentThread.ManagedThreadId == Example.MainThreadId}");
        }
        public void OnVideoError()
        {
            Debug.LogError("CSJM_Unity " + $"again rewardVideoAd error on main thread: {Thread.CurrentThread.ManagedThreadId == Example.MainThreadId}");
        }
        public void OnRewardArrived(bool isRewardValid, int rewardType, IRewardBundleModel extraInfo)
        {
            Debug.Log("CSJM_Unity " + $"again OnRewardArrived verify:{isRewardValid} rewardType:{rewardType} extraInfo:{extraInfo} on main thread: {Thread.CurrentThread.ManagedThreadId == Example.MainThreadId}");
        }
    }

}
