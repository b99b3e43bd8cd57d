/*
 * Reward list popup. It sizes its container and picks a Spine animation set based on how many
 * rewards it holds. After a 333 delay on TimerMgr, it creates one copy of the cached "UIItem"
 * prefab per reward and enables the back button. Closing runs the callback from the Param, which
 * is how UIGameWin and UIGMPanel chain their next step after the player dismisses the list.
 */
using DG.Tweening;
using Game.Util;
using Spine.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{

    /// <summary>
    /// One reward entry. For type 1 (an item) the frame quality is read from the item config and
    /// this quality field is not used. Any other type is treated as equipment and uses this quality
    /// field directly.
    /// </summary>
    public class RewardInfo
    {
        public int itemid;
        public int count;
        public int quality;
        public int type;
    }

    public class UIGetRewardNew : UIPanelBase
    {
        public Transform ItemGroup;
        public RectTransform Cont;
        public Button BackBtn;
        public SkeletonGraphic graphic;
        public ScrollRect ScrollRect;
        private int closeTimer;

        /// <summary>
        /// Frame sprite suffixes indexed by quality minus 1, so qualities 1 to 4 are valid and any
        /// other value throws when indexed.
        /// </summary>
        private string[] _qualityTypes = new string[] { "hui", "bai", "cheng", "zuan" };

        public virtual void Enter() { }
        protected override void OnInit(UIParam param)
        {
            base.OnInit(param);
            var param1 = param as Param;
            _showRewards(param1.rewardInfos);
        }

        private void _showRewards(List<RewardInfo> rewards)
        {
            // Layout depends on the reward count: up to 4 rewards use height 133, 5 to 8 use 266,
            // and 9 or more use 399, each with its own start and loop animation. Scrolling is
            // enabled only above 12, so 10 rewards get the 399 container without scrolling.
            if (rewards.Count <= 4)
            {
                Cont.sizeDelta = new Vector2(750, 133);
                graphic.AnimationState.SetAnimation(0, "start", false);
                graphic.AnimationState.AddAnimation(0, "xunhuan", true, 0);
            }
            else if (rewards.Count <= 8)
            {
                Cont.sizeDelta = new Vector2(750, 266);
                graphic.AnimationState.SetAnimation(0, "start2", false);
                graphic.AnimationState.AddAnimation(0, "xunhuan2", true, 0);
            }
            else
            {
                Cont.sizeDelta = new Vector2(750, 399);
                graphic.AnimationState.SetAnimation(0, "start3", false);
                graphic.AnimationState.AddAnimation(0, "xunhuan3", true, 0);
            }
            ScrollRect.enabled = rewards.Count > 12;
            // Items are created only after the delay, and BackBtn becomes interactable at the same
            // moment.
            Trunk.TimerMgr.DoOnce(333, () =>
            {
                BackBtn.interactable = true;
                for (var i = 0; i < rewards.Count; i++)
                {
                    var info = rewards[i];
                    var itemId = info.itemid;
                    var count = info.count;
                    var q = info.quality;
                    var type = info.type;
                    var rewardObj = GameObject.Instantiate(ResCache.Get<GameObject>("UIItem"), ItemGroup);
                    var quality = rewardObj.transform.GetChild(0).GetComponent<Image>();
                    var icon = rewardObj.transform.GetChild(1).GetComponent<Image>();
                    var countTxt = rewardObj.transform.GetChild(2).GetComponent<Text>();
                    if (type == 1)
                    {
                        var itemConfig = Trunk.ConfigMgr.ItemData.ItemDic[itemId];
                        quality.sprite = ResLoad.GetSprite("ItemIconAtlas", "item_" + _qualityTypes[itemConfig.Item_Quality - 1]);
                        icon.sprite = ResLoad.GetSprite("ItemIconAtlas", itemConfig.Item_Icon.ToString());
                        countTxt.text = count > 1 ? count.ToString() : "";
                    }
                    else
                    {
                        var equip = Trunk.ConfigMgr.GetEquip(itemId);
                        quality.sprite = ResLoad.GetSprite("ItemIconAtlas", "item_" + _qualityTypes[q - 1]);
                        icon.sprite = ResLoad.GetSprite("ItemIconAtlas", equip.Icon.ToString());
                        countTxt.text = count > 1 ? count.ToString() : "";
                    }
                }
            });
        }


        /// <summary>
        /// Closes the panel before invoking the callback, so a callback that opens another panel or
        /// changes scene runs with this one already closed. BackBtn is then disabled and stays so
        /// until the next _showRewards timer enables it again.
        /// </summary>
        private void _onClose()
        {
            Trunk.TimerMgr.ClearTimer(closeTimer);
            Trunk.PanelMgr.Close<UIGetRewardNew>();
            if (param is Param param1)
            {
                param1.callBack?.Invoke();
            }
            BackBtn.interactable = false;
        }

        public void OnClickCancel()
        {
            _onClose();
        }

        public class Param : UIParam
        {
            public List<RewardInfo> rewardInfos;
            public Action callBack;

            public Param(List<RewardInfo> rewardInfos, Action callBack = null)
            {
                this.rewardInfos = rewardInfos;
                this.callBack = callBack;
            }
        }
    }
}
