/*
 * Shows a seven-slot login reward and marks each slot as claimed, current or upcoming, based on
 * the saved sign-in count and today's claim flag. Today's reward can be claimed once, or doubled
 * after an ad. OnInit plays the intro animation, reveals the slots after a delay and loads the
 * reward list, and OnOpen then reads the saved state, works out today's slot and draws the slots
 * and buttons. A claim saves the flag, grants the item, redraws the slot and buttons, advances
 * SignDay, saves the player and raises OnGetSevenDay. An optional callback passed in Param runs
 * when the panel is cancelled.
 */
using Game.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UISevenDayReward : UIPanelBase
    {
        public Transform RewardCont;

        private UIItem[] Items;
        private UIItem CurrentItem;

        /// <summary>
        /// Configured rewards in config order; entry i is drawn in slot i and is day i + 1.
        /// </summary>
        private List<SevenReward> sevenRewards = new List<SevenReward>();

        private int CurrentDay;
        private int CurrentGroup;
        /// <summary>
        /// True once today's reward has been claimed; loaded from save on open.
        /// </summary>
        private bool hasGet = false;

        public Spine.Unity.SkeletonGraphic Skeleton;

        public GameObject RewardContObj;
        private Param _param;
        public Transform GetBtn;
        public Transform DoubleBtn;
        public GameObject HasGet;

        private void GetSevenRewards()
        {
            // Both branches add the entry, so every configured reward ends up in the list.
            foreach (var seven in Trunk.ConfigMgr.SevenRewardData.SevenReward)
            {
                if (CurrentGroup == 1 && seven.GroupId == 1)
                {
                    sevenRewards.Add(seven);
                }
                else
                {
                    sevenRewards.Add(seven);
                }
            }
        }

        protected override void OnInit(UIParam param)
        {
            base.OnInit(param);
            _param = param as Param;
            // Plays bac once, then loops bac2 on track 0; the slots appear 300 ms later.
            Skeleton.AnimationState.SetAnimation(0, "bac", false);
            Skeleton.AnimationState.AddAnimation(0, "bac2", true, 0);
            Trunk.TimerMgr.DoOnce(300, () =>
            {
                RewardContObj.SetActive(true);
            });
            // Rewards are loaded once per init, before OnOpen reads them.
            GetSevenRewards();


        }

        protected override void OnOpen()
        {
            base.OnOpen();
            hasGet = Trunk.SaveMgr.GetSevenDaySign();
            CurrentDay = PlayerModel.Ins.PlayerInfo.SignDay;
            // SignDay advances on each claim, so after today's claim it already points past today
            // and subtracting one brings it back. For example, a claimed SignDay of 9 gives 8,
            // then 8 % 7 = 1, so the second slot is shown as claimed.
            CurrentDay = hasGet ? CurrentDay - 1 : CurrentDay;
            CurrentDay = CurrentDay % 7;
            CurrentGroup = CurrentDay / 7;

            _refreshInfo();
            _refreshBtnState();
        }

        /// <summary>
        /// state is 0, 1 or 2 as chosen by _refreshInfo; only the first reward item and value of
        /// the entry are shown.
        /// </summary>
        private void _refreshItem(int index, int state)
        {
            var rewardInfo = sevenRewards[index];
            var item = Trunk.ConfigMgr.ItemData.ItemDic[rewardInfo.RewardItems[0]];
            var cont = RewardCont.GetChild(index);
            var signImg = cont.GetChild(0).GetChild(0);
            var titleTxt = cont.GetChild(1).GetComponent<Text>();
            var cardImg = cont.GetChild(2).GetChild(0).GetComponent<Image>();
            var img = cont.GetChild(2).GetChild(1).GetComponent<Image>();
            var countTxt = cont.GetChild(2).GetChild(2).GetComponent<Text>();
            var mark = cont.GetChild(2).GetChild(3).gameObject;
            var titleBgObj = cont.GetChild(3).gameObject;
            signImg.gameObject.SetActive(state == 2);
            titleTxt.text = state == 2 ? $"<color=#A46E53>已领取</color>" : state == 1 ? "<color=#2B2612>第" + NumberConverter.ArabicToChinese(index + 1) + "天</color>" : "<color=#2B2612>第" + NumberConverter.ArabicToChinese(index + 1) + "天</color>";
            // Quality 2 gets the item_bai frame; every other quality gets item_cheng.
            cardImg.sprite = ResLoad.GetSprite("ItemIconAtlas", item.Item_Quality == 2 ? "item_bai" : "item_cheng");
            img.sprite = ResLoad.GetSprite("ItemIconAtlas", item.Item_Icon.ToString());
            // A count of 1 or less shows no number.
            countTxt.text = rewardInfo.RewardValues[0] > 1 ? rewardInfo.RewardValues[0].ToString() : "";
            mark.gameObject.SetActive(state == 2);
            titleBgObj.gameObject.SetActive(state == 0 || state == 1);
            // Unclaimed slots keep the title background and shiny effect, while claimed ones show
            // the sign image and mark instead.
            cardImg.GetComponent<Coffee.UIEffects.UIShiny>().enabled = state == 0 || state == 1;
        }

        /// <summary>
        /// Slots before today are claimed, later ones are upcoming, and today's slot depends on
        /// hasGet; this needs at least seven rewards and seven children under RewardCont.
        /// </summary>
        private void _refreshInfo()
        {
            for (int i = 0; i < 7; i++)
            {
                var state = 0; //0,未领取，1，当前，2,已领取
                if (i > CurrentDay)
                {
                    state = 0;
                }
                else if (i == CurrentDay)
                {
                    if (!hasGet)
                    {
                        state = 1;
                    }
                    else
                    {
                        state = 2;
                    }
                }
                else
                {
                    state = 2;
                }
                _refreshItem(i, state);
            }
        }

        /// <summary>
        /// Child 1 of both buttons is always hidden; child 0 shows only while today is unclaimed,
        /// and HasGet shows once it is claimed.
        /// </summary>
        private void _refreshBtnState()
        {
            if (hasGet)
            {
                GetBtn.transform.GetChild(0).gameObject.SetActive(false);
                DoubleBtn.transform.GetChild(0).gameObject.SetActive(false);
                GetBtn.transform.GetChild(1).gameObject.SetActive(false);
                DoubleBtn.transform.GetChild(1).gameObject.SetActive(false);
                HasGet.gameObject.SetActive(true);
            }
            else
            {
                GetBtn.transform.GetChild(0).gameObject.SetActive(true);
                DoubleBtn.transform.GetChild(0).gameObject.SetActive(true);
                GetBtn.transform.GetChild(1).gameObject.SetActive(false);
                DoubleBtn.transform.GetChild(1).gameObject.SetActive(false);
                HasGet.gameObject.SetActive(false);
            }
        }

        private void RefreshInfo()
        {
            for (var i = 0; i < Items.Length; i++)
            {
                var title = Items[i].transform.GetChild(4).GetComponent<Text>();
                if (i < CurrentDay)
                {
                    Items[i].Show(sevenRewards[i].RewardItems[0], sevenRewards[i].RewardValues[0], true);
                    title.text = $"<color=#A46E53>已领取</color>";
                }
                else if (i == CurrentDay)
                {
                    CurrentItem = Items[i];
                    Items[i].Show(sevenRewards[i].RewardItems[0], sevenRewards[i].RewardValues[0], hasGet);
                    title.text = hasGet ? $"<color=#A46E53>已领取</color>" : "<color=#2B2612>第" + NumberConverter.ArabicToChinese(i + 1) + "天</color>";
                }
                else
                {
                    Items[i].Show(sevenRewards[i].RewardItems[0], sevenRewards[i].RewardValues[0], false);
                    title.text = "<color=#2B2612>第" + NumberConverter.ArabicToChinese(i + 1) + "天</color>";
                }
            }
        }

        /// <summary>
        /// The claim flag is saved and set before anything is granted, so a second tap returns at
        /// the guard.
        /// </summary>
        public void OnClickGet()
        {
            if (hasGet) return;
            Trunk.SaveMgr.SaveSevenDaySign(true);
            hasGet = true;
            ItemModel.Ins.UpdateItem(new int[] { sevenRewards[CurrentDay].RewardItems[0] }, new int[] { sevenRewards[CurrentDay].RewardValues[0] }, true);
            _refreshItem(CurrentDay, 2);
            _refreshBtnState();
            // SignDay is advanced after today's slot is drawn; on the next open, the minus-one in
            // OnOpen undoes this while hasGet stays true.
            PlayerModel.Ins.PlayerInfo.SignDay++;
            Trunk.SaveMgr.SavePlayerInfo(PlayerModel.Ins.PlayerInfo);
            Trunk.EventMgr.EventTrigger(ClientEventCode.OnGetSevenDay);
        }

        /// <summary>
        /// Runs the same steps as OnClickGet, but inside the ShowAd callback and with the value
        /// doubled, for example 50 becomes 100; hasGet is checked before the ad, so a claimed day
        /// never shows it.
        /// </summary>
        public void OnClickDouble()
        {
            if (hasGet) return;
            Trunk.AdsMgr.ShowAd(() =>
            {
                hasGet = true;
                _refreshBtnState();
                Trunk.SaveMgr.SaveSevenDaySign(true);
                ItemModel.Ins.UpdateItem(new int[] { sevenRewards[CurrentDay].RewardItems[0] }, new int[] { sevenRewards[CurrentDay].RewardValues[0] * 2 }, true);
                _refreshItem(CurrentDay, 2);
                PlayerModel.Ins.PlayerInfo.SignDay++;
                Trunk.SaveMgr.SavePlayerInfo(PlayerModel.Ins.PlayerInfo);
                Trunk.EventMgr.EventTrigger(ClientEventCode.OnGetSevenDay);
            }, "DoubleSignAD");

        }

        /// <summary>
        /// The callback runs after the panel closes, and only when the panel was opened with a
        /// Param.
        /// </summary>
        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UISevenDayReward>();
            if (_param != null)
            {
                _param.callBack?.Invoke();
            }
        }

        /// <summary>
        /// Lets the opener pass an action that runs when this panel is cancelled.
        /// </summary>
        public class Param : UIParam
        {
            public Action callBack;
            public Param(Action callBack)
            {
                this.callBack = callBack;
            }
        }
    }
}
