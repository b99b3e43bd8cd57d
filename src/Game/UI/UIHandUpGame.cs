/*
 * Offers idle rewards accumulated over time. OnOpen gets the pending TimeRewards from
 * MathUtil.GetChapterReward, shows one UIItem copy per reward, and starts a one-second loop that
 * advances the elapsed-time label. Claiming grants the rewards through _onGetRewards, either once
 * or doubled after an ad, and resets the saved "TimeReward" stamp and stored reward list. The
 * loop's id is kept in Timer and cleared in OnClose; the get and double buttons show only when
 * there is at least one reward.
 */
using System.Collections.Generic;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIHandUpGame : UIPanelBase
    {
        public Text DescTxt;
        public Text DescTxt1;
        public Transform RewardCont;
        public GameObject GetBtn;
        public GameObject DoubleBtn;

        /// <summary>
        /// Stays -1 until OnOpen starts the loop; OnClose passes it to ClearTimer.
        /// </summary>
        private int Timer = -1;//计时器刷新
        private List<MathUtil.TimeReward> timeRewards = null;

        protected override void OnOpen()
        {
            base.OnOpen();

            //计算关卡奖励
            var info = MathUtil.GetChapterReward();
            timeRewards = info.TimeRewards;
            var lastTicks = info.RewardStamp;

            var chapter = Trunk.ConfigMgr.GetChapterReward(Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter - 1000);
            RefreshInfo();

            DescTxt1.text = chapter.Txt;

            //计算时间奖励
            lastTicks = MathUtil.GetMaxRewardTime(lastTicks);
            // The first value and each tick, which adds one second, pass through
            // MathUtil.GetMaxRewardTime before being formatted by TimerUtil.TimerStr.
            DescTxt.text = TimerUtil.TimerStr((int)lastTicks);
            Timer = Trunk.TimerMgr.DoLoop(1000, () =>
            {
                lastTicks++;
                lastTicks = MathUtil.GetMaxRewardTime(lastTicks);
                DescTxt.text = TimerUtil.TimerStr((int)lastTicks);
            });

            GetBtn.gameObject.SetActive(timeRewards.Count > 0);
            DoubleBtn.gameObject.SetActive(timeRewards.Count > 0);
        }

        private void RefreshInfo()
        {
            for (int i = 0; i < timeRewards.Count; i++)
            {
                //奖励展示
                var reward = timeRewards[i];
                // Each reward gets a clone of the cached "UIItem" prefab under RewardCont; after
                // the loop the container is moved back to the origin.
                var rewardItem = Object.Instantiate(ResCache.Get<GameObject>("UIItem"), RewardCont);
                var item = rewardItem.GetComponent<UIItem>();
                rewardItem.SetActive(true);
                item.ShowReward(reward.RewardId, reward.RewardValue, reward.RewardQuality);
            }
            (RewardCont as RectTransform).anchoredPosition = Vector2.zero;
        }

        public void OnClickGet()
        {
            _onGetRewards(1);

            //刷新保存的时间
            Trunk.SaveMgr.SetTimeStamp("TimeReward", TimerUtil.GetNowSeconds());
            // After granting, the stamp and the stored reward info are reset to the current time
            // and an empty list.
            MathUtil.TimeRewardInfo info = new MathUtil.TimeRewardInfo();
            info.RewardTime = TimerUtil.GetNowSeconds();
            info.TimeRewards = new List<MathUtil.TimeReward>();
            Trunk.SaveMgr.SaveTimeRewards(info);

            Trunk.PanelMgr.Close<UIHandUpGame>();
        }

        public void OnClickDouble()
        {
            // The panel closes before the ad is shown; the reset and the doubled grant run only
            // inside the ad callback, which still reads timeRewards.
            Trunk.PanelMgr.Close<UIHandUpGame>();
            Trunk.AdsMgr.ShowAd(() =>
            {
                //刷新保存的时间
                Trunk.SaveMgr.SetTimeStamp("TimeReward", TimerUtil.GetNowSeconds());
                MathUtil.TimeRewardInfo info = new MathUtil.TimeRewardInfo();
                info.RewardTime = TimerUtil.GetNowSeconds();
                info.TimeRewards = new List<MathUtil.TimeReward>();
                Trunk.SaveMgr.SaveTimeRewards(info);


                _onGetRewards(2);
            }, "DoubleTime", null, null);
        }

        /// <summary>
        /// mul is 1 for a normal claim and 2 after the ad. Ids 10001 to 10003 go to ItemModel with
        /// their value times mul, so a value of 50 becomes 100 with mul 2. Every other id is
        /// equipment and is added to the equip lists once, or twice when mul is 2.
        /// </summary>
        private void _onGetRewards(int mul)
        {
            List<int> itemIds = new List<int>();
            List<int> itemCounts = new List<int>();
            List<int> equipIds = new List<int>();
            List<int> equipQualities = new List<int>();
            List<RewardInfo> rewards = new List<RewardInfo>();
            for (int i = 0; i < timeRewards.Count; i++)
            {
                var reward = timeRewards[i];
                var rewardInfo = new RewardInfo();
                if (reward.RewardId >= 10001 && reward.RewardId <= 10003)
                {
                    itemIds.Add(reward.RewardId);
                    itemCounts.Add(reward.RewardValue * mul);

                    rewardInfo.itemid = reward.RewardId;
                    // ItemDic is indexed directly, so each of these ids must exist in the item
                    // config to supply the display quality.
                    Item item = Trunk.ConfigMgr.ItemData.ItemDic[rewardInfo.itemid];
                    rewardInfo.quality = item.Item_Quality;
                    rewardInfo.count = reward.RewardValue * mul;
                    rewardInfo.type = 1;
                }
                else
                {
                    //装备特殊处理
                    if (mul == 2)//每个奖励都*2 需要添加两次
                    {
                        equipIds.Add(reward.RewardId);
                        equipQualities.Add(reward.RewardQuality);
                    }
                    equipIds.Add(reward.RewardId);
                    equipQualities.Add(reward.RewardQuality);

                    rewardInfo.itemid = reward.RewardId;
                    rewardInfo.quality = reward.RewardQuality;
                    // For equipment the displayed count is mul itself, matching the number of
                    // copies added above.
                    rewardInfo.count = mul;
                    rewardInfo.type = 2;
                }
                rewards.Add(rewardInfo);
            }
            // All items and all equipment are granted in one call each after the loop, then
            // UIGetRewardNew shows the combined list.
            Singleton<ItemModel>.Ins.UpdateItem(itemIds.ToArray(), itemCounts.ToArray(), false);
            Singleton<HeroModel>.Ins.EquipGet(equipIds, equipQualities);
            Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(rewards, null));
        }

        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UIHandUpGame>();
        }

        protected override void OnClose()
        {
            base.OnClose();
            Trunk.TimerMgr.ClearTimer(Timer);
        }
    }
}
