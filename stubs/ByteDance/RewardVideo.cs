/*
 * Stands in for the ad SDK's rewarded-video part (ByteDance.Union and ByteDance.Union.Mediation,
 * the types not in src/ByteDance): SDK.CreateAdNative, AdNative.LoadRewardVideoAd, AdSlot and its
 * Builder, MediationAdSlot and its Builder, RewardVideoAd, the load and interaction listener
 * interfaces, IRewardBundleModel, the mediation manager and its info types, and the other ad types
 * that src/ByteDance's listeners name. It serves a blank rewarded video; no network, no real ads,
 * no billing. All callbacks come from a hidden runner object's Update, on the game loop, timed in
 * unscaled game time (the ad plays whatever Time.timeScale is):
 * - LoadRewardVideoAd: 0.5 s later OnRewardVideoAdLoad(ad), OnRewardVideoCached(),
 *   OnRewardVideoCached(ad); with the environment variable AD_STANDIN_FAIL=1, OnError(20001, ...).
 * - ShowRewardVideoAd: next frame OnAdShow; 3 s later OnVideoComplete, OnRewardArrived(true, 0,
 *   bundle), OnAdClose. An ad plays once; a disposed ad calls nothing more.
 * The play-again controller is not kept: the stand-in offers no second play.
 */
using System;
using System.Collections.Generic;
using ByteDance.Union.Mediation;
using UnityEngine;

namespace ByteDance.Union
{
    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }
    }

    public class AdNative
    {
        internal const float LoadSeconds = 0.5f;
        internal const int NoFillCode = 20001;

        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener, bool callbackOnMainThread)
        {
            bool fail = Environment.GetEnvironmentVariable("AD_STANDIN_FAIL") == "1";
            string codeId = adSlot != null ? adSlot.codeId : null;
            AdRunner.Schedule(LoadSeconds, () =>
            {
                if (listener == null)
                {
                    return;
                }
                if (fail)
                {
                    listener.OnError(NoFillCode, "no ad to show (stand-in set to fail)");
                    return;
                }
                RewardVideoAd ad = new RewardVideoAd(codeId);
                listener.OnRewardVideoAdLoad(ad);
                listener.OnRewardVideoCached();
                listener.OnRewardVideoCached(ad);
            });
        }
    }

    /// <summary>Only the code id is kept: the blank video is the same whatever the other options.</summary>
    public class AdSlot
    {
        internal string codeId;

        public class Builder
        {
            readonly AdSlot slot = new AdSlot();

            public Builder SetCodeId(string codeId)
            {
                slot.codeId = codeId;
                return this;
            }

            /// <summary>Takes the AdOrientation enum that src/ByteDance/Union/AdSlot.cs declares.</summary>
            public Builder SetOrientation(Enum orientation)
            {
                return this;
            }

            public Builder SetImageAcceptedSize(int width, int height)
            {
                return this;
            }

            public Builder SetMediationAdSlot(MediationAdSlot mediationAdSlot)
            {
                return this;
            }

            public AdSlot Build()
            {
                return slot;
            }
        }
    }

    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);

        void OnRewardVideoAdLoad(RewardVideoAd ad);

        void OnRewardVideoCached();

        void OnRewardVideoCached(RewardVideoAd ad);
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();

        void OnAdClose();

        void OnVideoComplete();

        void OnRewardArrived(bool isRewardValid, int rewardType, IRewardBundleModel extraInfo);
    }

    /// <summary>Extra data that comes with a reward.</summary>
    public interface IRewardBundleModel
    {
    }

    public class RewardVideoAd
    {
        internal const float PlaySeconds = 3f;

        readonly string codeId;
        readonly MediationRewardManager mediationManager;
        IRewardAdInteractionListener listener;
        bool shown;
        bool disposed;

        internal RewardVideoAd(string codeId)
        {
            this.codeId = codeId;
            mediationManager = new MediationRewardManager(codeId);
        }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener, bool callbackOnMainThread)
        {
            this.listener = listener;
        }

        /// <summary>Takes the IRewardAdPlayAgainController that src/ByteDance declares; never asked.</summary>
        public void SetRewardPlayAgainController(object controller, bool callbackOnMainThread)
        {
        }

        /// <summary>Plays the blank video to its end and grants the reward (see the file comment).</summary>
        public void ShowRewardVideoAd()
        {
            if (shown || disposed)
            {
                Debug.LogWarning("RewardVideoAd " + codeId + ": already shown or disposed");
                return;
            }
            shown = true;
            AdRunner.Schedule(0f, () =>
            {
                if (disposed)
                {
                    return;
                }
                mediationManager.shown = true;
                listener?.OnAdShow();
            });
            AdRunner.Schedule(PlaySeconds, () =>
            {
                if (!disposed)
                {
                    listener?.OnVideoComplete();
                }
            });
            AdRunner.Schedule(PlaySeconds, () =>
            {
                if (!disposed)
                {
                    listener?.OnRewardArrived(true, 0, new RewardBundle(codeId));
                }
            });
            AdRunner.Schedule(PlaySeconds, () =>
            {
                if (!disposed)
                {
                    listener?.OnAdClose();
                }
            });
        }

        public MediationRewardManager GetMediationManager()
        {
            return mediationManager;
        }

        public void Dispose()
        {
            disposed = true;
            listener = null;
        }

        sealed class RewardBundle : IRewardBundleModel
        {
            readonly string codeId;

            internal RewardBundle(string codeId)
            {
                this.codeId = codeId;
            }

            public override string ToString()
            {
                return "reward of " + codeId;
            }
        }
    }

    public class ExpressRewardVideoAd
    {
    }

    public class DrawFeedAd
    {
    }

    public class ExpressAd
    {
    }

    public class ExpressBannerAd
    {
    }

    public class FeedAd
    {
    }

    public class NativeAd
    {
    }

    /// <summary>The hidden object whose Update runs the SDK's scheduled callbacks in unscaled time.</summary>
    internal sealed class AdRunner : MonoBehaviour
    {
        struct Pending
        {
            public float at;
            public Action action;
        }

        static AdRunner instance;
        static readonly List<Pending> pending = new List<Pending>();
        static float clock;

        internal static void Schedule(float seconds, Action action)
        {
            if (instance == null)
            {
                pending.Clear();
                clock = 0f;
                GameObject go = new GameObject("[AdSDK]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<AdRunner>();
            }
            pending.Add(new Pending { at = clock + seconds, action = action });
        }

        void Update()
        {
            clock += Time.unscaledDeltaTime;
            List<Pending> due = pending.FindAll(p => p.at <= clock);
            pending.RemoveAll(p => p.at <= clock);
            foreach (Pending p in due)
            {
                try
                {
                    p.action();
                }
                catch (Exception e)
                {
                    Debug.LogError("ad SDK callback: " + e);
                }
            }
        }

        void OnDestroy()
        {
            if (instance == this)
            {
                pending.Clear();
                instance = null;
            }
        }
    }
}

namespace ByteDance.Union.Mediation
{
    /// <summary>The blank video plays muted or not alike; there is no bidding.</summary>
    public class MediationAdSlot
    {
        public class Builder
        {
            public Builder SetMuted(bool muted)
            {
                return this;
            }

            public Builder SetBidNotify(bool bidNotify)
            {
                return this;
            }

            public MediationAdSlot Build()
            {
                return new MediationAdSlot();
            }
        }
    }

    /// <summary>Price data of one ad source.</summary>
    public class MediationAdEcpmInfo
    {
        public string subChannel;
        internal string slotId;

        public override string ToString()
        {
            return "slotId=" + slotId + " subChannel=" + subChannel;
        }
    }

    /// <summary>How one ad source answered a load.</summary>
    public class MediationAdLoadInfo
    {
        internal string slotId;
        internal string result;

        public override string ToString()
        {
            return "slotId=" + slotId + " result=" + result;
        }
    }

    /// <summary>What the mediation layer knows about one rewarded video: one stand-in source that filled it.</summary>
    public class MediationRewardManager
    {
        internal const string SubChannel = "standin";

        readonly MediationAdEcpmInfo info;
        readonly string codeId;
        internal bool shown;

        internal MediationRewardManager(string codeId)
        {
            this.codeId = codeId;
            info = new MediationAdEcpmInfo { subChannel = SubChannel, slotId = codeId };
        }

        /// <summary>The shown ad's source; null before it shows.</summary>
        public MediationAdEcpmInfo GetShowEcpm()
        {
            return shown ? info : null;
        }

        public MediationAdEcpmInfo GetBestEcpm()
        {
            return info;
        }

        public List<MediationAdEcpmInfo> GetMultiBiddingEcpm()
        {
            return new List<MediationAdEcpmInfo>();
        }

        /// <summary>Loaded ads not yet shown.</summary>
        public List<MediationAdEcpmInfo> GetCacheList()
        {
            return shown ? new List<MediationAdEcpmInfo>() : new List<MediationAdEcpmInfo> { info };
        }

        public List<MediationAdLoadInfo> GetAdLoadInfo()
        {
            return new List<MediationAdLoadInfo> { new MediationAdLoadInfo { slotId = codeId, result = "filled" } };
        }
    }
}
