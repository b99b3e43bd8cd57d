/*
 * Victory screen. OnInit fills pre-placed reward slots from a UIGameWinParam, plays the win sound
 * and a Spine animation, and shows the title that matches the fight type. Both buttons close this
 * panel and hand the rewards to UIGetRewardNew. When that list closes, ordinary fights return to
 * the hall and other fight types run the param's callback. OnClickSure grants the listed amounts
 * at once, while OnClickDouble shows an ad first and doubles the amounts only in its first
 * callback. UIGameWinParam copies the reward arrays, so doubling them in place never touches the
 * caller's arrays.
 */
using Fight;
using Game.Util;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIGameWin : UIPanelBase
    {
        public Transform RewardCont;
        private UIGameWinParam Param;
        public SkeletonGraphic graphic;
        public GameObject fightTitle;
        public GameObject riskTitle;

        protected override void OnInit(UIParam param)
        {
            base.OnInit(param);
            Param = param as UIGameWinParam;
            ShowReward();
            Trunk.SoundMgr.PlaySound("gamewin");
            // Plays "win" once, then queues "win2" to loop on the same track with no delay.
            graphic.AnimationState.SetAnimation(0, "win", false);
            graphic.AnimationState.AddAnimation(0, "win2", true, 0);
            fightTitle.gameObject.SetActive(Param.fightType == EFightType.Fight);
            riskTitle.gameObject.SetActive(Param.fightType == EFightType.Risk);
        }

        /// <summary>
        /// Fills the first rewardIds.Length children of RewardCont, each laid out as quality frame,
        /// icon and count text. RewardCont needs at least that many children, and rewardValues at
        /// least as many entries. Item quality 2 gets one frame sprite and every other quality gets
        /// the other, and a count of 1 or less leaves the text empty.
        /// </summary>
        private void ShowReward()
        {
            for (var i = 0; i < Param.rewardIds.Length; i++)
            {
                var id = Param.rewardIds[i];
                var v = Param.rewardValues[i];
                var config = Trunk.ConfigMgr.ItemData.ItemDic[id];
                var trans = RewardCont.GetChild(i);
                var quility = trans.GetChild(0).GetComponent<Image>();
                var icon = trans.GetChild(1).GetComponent<Image>();
                var txt = trans.GetChild(2).GetComponent<Text>();
                quility.sprite = ResLoad.GetSprite("ItemIconAtlas", config.Item_Quality == 2 ? "item_bai" : "item_cheng");
                icon.sprite = ResLoad.GetSprite("ItemIconAtlas", config.Item_Icon.ToString());
                icon.SetNativeSize();
                txt.text = v > 1 ? v.ToString() : "";
                trans.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Grants the items before switching panels. The completion action is bound to the close of
        /// UIGetRewardNew, so the hall transition or Param.callBack runs only after the player
        /// dismisses the reward list.
        /// </summary>
        public void OnClickSure()
        {
            var ids = Param.rewardIds;
            var vs = Param.rewardValues;
            List<RewardInfo> rewards = new List<RewardInfo>();
            for (var i = 0; i < ids.Length; i++)
            {
                RewardInfo info = new RewardInfo();
                info.itemid = ids[i];
                info.count = vs[i];
                var itemConfig = Trunk.ConfigMgr.ItemData.ItemDic[info.itemid];
                info.quality = itemConfig.Item_Quality;
                info.type = 1;
                rewards.Add(info);
            }
            Singleton<ItemModel>.Ins.UpdateItem(ids, vs, false);
            Trunk.PanelMgr.Close<UIGameWin>();
            Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(rewards, () =>
            {
                if (Param.fightType == EFightType.Fight)
                {
                    Trunk.GameToHall("default", "WinEnd");
                }
                else
                {
                    Param.callBack?.Invoke();
                }
            }), false);
        }

        /// <summary>
        /// Closes this panel before the ad; the three callbacks below still reach Param through the
        /// captured instance. Only the first, registered with the "DoubleResult" key, doubles the
        /// rewards. The other two grant the original amounts, and AdsMgr decides which callback
        /// runs.
        /// </summary>
        public void OnClickDouble()
        {
            Trunk.PanelMgr.Close<UIGameWin>();
            Trunk.AdsMgr.ShowAd(() =>
            {
                var ids = Param.rewardIds;
                var vs = Param.rewardValues;
                List<RewardInfo> rewards = new List<RewardInfo>();
                for (var i = 0; i < ids.Length; i++)
                {
                    RewardInfo info = new RewardInfo();
                    info.itemid = ids[i];
                    info.count = vs[i] * 2;
                    // vs is the same array as Param.rewardValues, so doubling it in place makes
                    // the UpdateItem call below grant the doubled amount: a value of 50 is both
                    // shown and added as 100.
                    vs[i] = vs[i] * 2;
                    var itemConfig = Trunk.ConfigMgr.ItemData.ItemDic[info.itemid];
                    info.quality = itemConfig.Item_Quality;
                    info.type = 1;
                    rewards.Add(info);
                }

                Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(rewards, () =>
                {
                    if (Param.fightType == EFightType.Fight)
                    {
                        Trunk.GameToHall("default", "WinEnd");
                    }
                    else
                    {
                        Param.callBack?.Invoke();
                    }
                }), false);
                // Unlike OnClickSure, this path grants the items after the reward panel has been
                // opened.
                Singleton<ItemModel>.Ins.UpdateItem(ids, vs, false);
            }, "DoubleResult", () =>
            {
                var ids = Param.rewardIds;
                var vs = Param.rewardValues;
                List<RewardInfo> rewards = new List<RewardInfo>();
                for (var i = 0; i < ids.Length; i++)
                {
                    RewardInfo info = new RewardInfo();
                    info.itemid = ids[i];
                    info.count = vs[i];
                    vs[i] = vs[i];
                    var itemConfig = Trunk.ConfigMgr.ItemData.ItemDic[info.itemid];
                    info.quality = itemConfig.Item_Quality;
                    info.type = 1;
                    rewards.Add(info);
                }
                Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(rewards, () =>
                {
                    if (Param.fightType == EFightType.Fight)
                    {
                        Trunk.GameToHall("default", "WinEnd");
                    }
                    else
                    {
                        Param.callBack?.Invoke();
                    }
                }), false);
                Singleton<ItemModel>.Ins.UpdateItem(ids, vs, false);
            }, () =>
           {
               var ids = Param.rewardIds;
               var vs = Param.rewardValues;
               List<RewardInfo> rewards = new List<RewardInfo>();
               for (var i = 0; i < ids.Length; i++)
               {
                   RewardInfo info = new RewardInfo();
                   info.itemid = ids[i];
                   info.count = vs[i];
                   vs[i] = vs[i];
                   var itemConfig = Trunk.ConfigMgr.ItemData.ItemDic[info.itemid];
                   info.quality = itemConfig.Item_Quality;
                   info.type = 1;
                   rewards.Add(info);
               }
               Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(rewards, () =>
               {
                   if (Param.fightType == EFightType.Fight)
                   {
                       Trunk.GameToHall("default", "WinEnd");
                   }
                   else
                   {
                       Param.callBack?.Invoke();
                   }
               }), false);
               Singleton<ItemModel>.Ins.UpdateItem(ids, vs, false);
           });
        }

    }

    /// <summary>
    /// Arguments for UIGameWin. fightType Fight sends the player back to the hall once the reward
    /// list closes; any other type defers to callBack, which may be null.
    /// </summary>
    public class UIGameWinParam : UIParam
    {
        public int[] rewardIds;
        public int[] rewardValues;
        public EFightType fightType;
        public Action callBack;
        public int rebornCount;

        /// <summary>
        /// Copies both arrays element by element into new arrays of the same length, so later
        /// changes such as the doubling in OnClickDouble stay inside this param. rebornCount is not
        /// set here and stays 0.
        /// </summary>
        public UIGameWinParam(int[] rewardIds, int[] rewardValues, EFightType fightType = EFightType.Fight, Action callBack = null)
        {
            this.fightType = fightType;
            this.rewardIds = new int[rewardIds.Length];
            this.rewardValues = new int[rewardValues.Length];
            this.callBack = callBack;
            for (int i = 0; i < rewardIds.Length; i++)
            {
                this.rewardIds[i] = rewardIds[i];
            }

            for (int i = 0; i < rewardValues.Length; i++)
            {
                this.rewardValues[i] = rewardValues[i];
            }
        }
    }
}
