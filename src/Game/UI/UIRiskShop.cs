/*
 * Shows a trophy shop whose offers come from RiskShopModel, draws each offer into the matching
 * child slot of ItemCont, and lets the player buy or reroll them. _refreshShow is the single
 * redraw path. It starts a one-second loop that counts down to the daily reset, picks a draw
 * method by type for each unsold offer, and then calls _refreshTimer to set up the reroll counter
 * and its cooldown loop. Buying deducts trophies, grants the reward through the model for its
 * type, marks the slot sold and saves the shop. Both loop timer ids are kept in fields so redraws
 * and OnDestroy can clear them.
 */
using Game.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIRiskShop:UIPanelBase
    {
        public Transform ItemCont;
        public Text Timer;

        /// <summary>
        /// Reset period in the units of TimerUtil.GetNowSeconds; counted in seconds, 86400 is one
        /// day.
        /// </summary>
        private long refreshCd = 86400;
        private List<RiskShopItem> shopItems;

        private int couterTimer;
        private long leftTime;

        /// <summary>
        /// Frame sprite suffixes indexed by quality minus one, so any quality used with this array
        /// must be 1 to 4.
        /// </summary>
        private string[] _qualityTypes = new string[] { "hui", "bai", "cheng", "zuan" };
        /// <summary>
        /// Cooldown between ad rerolls, in the same units as refreshCd; counted in seconds, 300 is
        /// five minutes.
        /// </summary>
        private int refreshCd1 = 300;
        private int refreshTimer;
        private bool isCding;
        private bool isMax;
        /// <summary>
        /// Time left on the reroll cooldown, decremented once per tick by the loop started in
        /// _refreshTimer.
        /// </summary>
        private long refreshLeftTime;
        public GameObject CDObj;
        public Text Counter;
        public Text RefreshTimer;

        protected override void OnOpen()
        {
            base.OnOpen();
            _refreshShow();
        }

        private void _refreshShow()
        {
            // Stop the previous countdowns first (the reroll cooldown too), because this method also
            // runs from inside that countdown and from the reroll callback; without this, loops would
            // stack and the display would tick faster.
            Trunk.TimerMgr.ClearTimer(couterTimer);
            Trunk.TimerMgr.ClearTimer(refreshTimer);
            // Remaining time is the period minus the time elapsed since the shop's stamp; for
            // example, 3600 elapsed leaves 86400 - 3600 = 82800, shown as 23:00:00.
            leftTime = TimerUtil.GetNowSeconds() - RiskShopModel.Ins.RiskShopInfo.timeStemp;
            leftTime = refreshCd - leftTime;
            shopItems = RiskShopModel.Ins.RiskShopInfo.RiskShopItems;
            // An empty offer list makes the model generate offers before anything is drawn.
            if (shopItems.Count <= 0)
            {
                RiskShopModel.Ins.RefreshRiskShopInfo();
                shopItems = RiskShopModel.Ins.RiskShopInfo.RiskShopItems;
            }
            Timer.text = "刷新倒计时:" + sec_to_hms(leftTime);
            // Offer i is drawn into child i of ItemCont, so the container needs at least as many
            // children as there are offers.
            for (int i = 0; i < shopItems.Count; i++)
            {
                var item = shopItems[i];
                var cont = ItemCont.GetChild(i);
                // Sold offers only switch to the sold view and keep whatever content the slot
                // already had.
                _refreshItem_State(item.done, cont);
                if (item.done)
                    continue;
                // Types 1 to 4 are role, coin, equip and skill offers; any other type leaves the
                // slot as it was.
                switch (item.type)
                {
                    case 1:
                        _refreshItem_role(item, cont);
                        break;
                    case 2:
                        _refreshItem_coin(item, cont);
                        break;
                    case 3:
                        _refreshItem_equip(item, cont);
                        break;
                    case 4:
                        _refreshItem_skill(item, cont);
                        break;
                }
            }

            couterTimer = Trunk.TimerMgr.DoLoop(1000, () =>
            {
                leftTime--;
                leftTime = Math.Max(0, leftTime);
                // Unity reports a destroyed Text as null, so the loop stops itself once the panel
                // is gone.
                if (Timer == null)
                {
                    Trunk.TimerMgr.ClearTimer(couterTimer);
                    return;
                }
                Timer.text = "刷新倒计时:" + sec_to_hms(leftTime);
                // At zero the whole view is redrawn, which clears this loop and starts a fresh
                // one.
                if (leftTime <= 0)
                {
                    _refreshShow();
                }
            });

            _refreshTimer();
        }

        /// <summary>
        /// All four draw methods read the same layout under child 0: frame at 1, icon at 2, name at
        /// 3, count at 4/2 and cost at 5/0/1. A role offer's id is a card id, and its frame comes
        /// from CommonAtlas by card quality, with the large icon at the slot centre.
        /// </summary>
        private void _refreshItem_role(RiskShopItem shopItem, Transform cont)
        {
            var img = cont.GetChild(0).GetChild(1).GetComponent<Image>();
            var img1 = cont.GetChild(0).GetChild(2).GetComponent<Image>();
            var nameTxt = cont.GetChild(0).GetChild(3).GetComponent<Text>();
            var countTxt = cont.GetChild(0).GetChild(4).GetChild(2).GetComponent<Text>();
            var costTxt = cont.GetChild(0).GetChild(5).GetChild(0).GetChild(1).GetComponent<Text>();

            img.transform.localPosition = Vector3.zero;
            img1.transform.localPosition = Vector3.zero;

            var card = Trunk.ConfigMgr.CardData.CardDic[shopItem.id];

            img.sprite = ResLoad.GetSprite("CommonAtlas", $"Quality{card.Quality}");
            img1.sprite = ResLoad.GetSprite("CommonAtlas", card.Icon + "_L_Icon");
            img1.SetNativeSize();
            img.SetNativeSize();
            nameTxt.text = card.Name;
            countTxt.text = shopItem.count.ToString();
            costTxt.text = shopItem.cost.ToString();
        }

        /// <summary>
        /// Coin offers take their name, icon and quality from the item config, and both images are
        /// lifted 7 units, unlike role offers.
        /// </summary>
        private void _refreshItem_coin(RiskShopItem shopItem, Transform cont)
        {
            var img = cont.GetChild(0).GetChild(1).GetComponent<Image>();
            var img1 = cont.GetChild(0).GetChild(2).GetComponent<Image>();
            var nameTxt = cont.GetChild(0).GetChild(3).GetComponent<Text>();
            var countTxt = cont.GetChild(0).GetChild(4).GetChild(2).GetComponent<Text>();
            var costTxt = cont.GetChild(0).GetChild(5).GetChild(0).GetChild(1).GetComponent<Text>();

            var item = Trunk.ConfigMgr.ItemData.ItemDic[shopItem.id];

            img.sprite = ResLoad.GetSprite("ItemIconAtlas", "item_" + _qualityTypes[item.Item_Quality - 1]);
            img.SetNativeSize();
            img1.sprite = ResLoad.GetSprite("ItemIconAtlas", item.Item_Icon.ToString());
            img1.SetNativeSize();
            nameTxt.text = item.Item_Name;
            img.transform.localPosition = new Vector3(0, 7, 0);
            img1.transform.localPosition = new Vector3(0, 7, 0);
            countTxt.text = shopItem.count.ToString();
            costTxt.text = shopItem.cost.ToString();
        }

        /// <summary>
        /// Equipment takes its frame from the offer's own quality rather than from config, and its
        /// name and icon from GetEquip.
        /// </summary>
        private void _refreshItem_equip(RiskShopItem shopItem, Transform cont)
        {
            var img = cont.GetChild(0).GetChild(1).GetComponent<Image>();
            var img1 = cont.GetChild(0).GetChild(2).GetComponent<Image>();
            var nameTxt = cont.GetChild(0).GetChild(3).GetComponent<Text>();
            var countTxt = cont.GetChild(0).GetChild(4).GetChild(2).GetComponent<Text>();
            var costTxt = cont.GetChild(0).GetChild(5).GetChild(0).GetChild(1).GetComponent<Text>();

            var item = Trunk.ConfigMgr.GetEquip(shopItem.id);
            img.sprite = ResLoad.GetSprite("ItemIconAtlas", "item_" + _qualityTypes[shopItem.quality - 1]);
            img.SetNativeSize();
            img1.sprite = ResLoad.GetSprite("ItemIconAtlas", item.Icon.ToString());
            img1.SetNativeSize();
            img.transform.localPosition = new Vector3(0, 7, 0);
            img1.transform.localPosition = new Vector3(0, 7, 0);
            nameTxt.text = item.Name;
            countTxt.text = shopItem.count.ToString();
            costTxt.text = shopItem.cost.ToString();
        }

        /// <summary>
        /// Skill offers are drawn exactly like coin offers, from the item config.
        /// </summary>
        private void _refreshItem_skill(RiskShopItem shopItem, Transform cont)
        {
            var img = cont.GetChild(0).GetChild(1).GetComponent<Image>();
            var img1 = cont.GetChild(0).GetChild(2).GetComponent<Image>();
            var nameTxt = cont.GetChild(0).GetChild(3).GetComponent<Text>();
            var countTxt = cont.GetChild(0).GetChild(4).GetChild(2).GetComponent<Text>();
            var costTxt = cont.GetChild(0).GetChild(5).GetChild(0).GetChild(1).GetComponent<Text>();

            var item = Trunk.ConfigMgr.ItemData.ItemDic[shopItem.id];

            img.sprite = ResLoad.GetSprite("ItemIconAtlas", "item_" + _qualityTypes[item.Item_Quality - 1]);
            img.SetNativeSize();
            img1.sprite = ResLoad.GetSprite("ItemIconAtlas", item.Item_Icon.ToString());
            img1.SetNativeSize();
            img.transform.localPosition = new Vector3(0, 7, 0);
            img1.transform.localPosition = new Vector3(0, 7, 0);
            nameTxt.text = item.Item_Name;
            countTxt.text = shopItem.count.ToString();
            costTxt.text = shopItem.cost.ToString();
        }
        /// <summary>
        /// Child 0 is the buyable view and child 1 the sold view; exactly one of them is active.
        /// </summary>
        private void _refreshItem_State(bool done, Transform cont)
        {
            cont.GetChild(0).gameObject.SetActive(!done);
            cont.GetChild(1).gameObject.SetActive(done);
        }

        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UIRiskShop>();
        }

        /// <summary>
        /// index is the slot number bound to the button and must be below the offer count. Trophies
        /// are deducted before the reward is granted, and the slot is marked sold and the shop
        /// saved only at the end.
        /// </summary>
        public void OnClickBuy(int index)
        {
            var item = shopItems[index];
            // A cost equal to the balance is allowed; for example, 50 trophies buy a 50-cost offer
            // and leave 0.
            if (item.cost > PlayerModel.Ins.PlayerInfo.CupValue)
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("奖杯数量不足,请通关冒险之旅获取!"), false);
                return;
            }

            PlayerModel.Ins.UpdateCup(-item.cost);

            var rewards = new List<RewardInfo>();
            var reward = new RewardInfo();
            var itemIds = new List<int>();
            var itemCounts = new List<int>();

            // Each case fills one RewardInfo for the reward panel and grants through a different
            // model: items through ItemModel, equipment through HeroModel, and skill pieces
            // through CampSkillModel.
            switch (item.type)
            {
                case 1:
                    {
                        var idItem = item.id;
                        Item m_item = null;
                        // A role offer grants the item whose Item_MapId equals the card id; the
                        // loop does not stop early, so the last match wins.
                        for (int i = 0; i < Trunk.ConfigMgr.ItemData.Item.Length; i++)
                        {
                            if (Trunk.ConfigMgr.ItemData.Item[i].Item_MapId == idItem)
                            {
                                m_item = Trunk.ConfigMgr.ItemData.Item[i];
                            }
                        }

                        reward.itemid = m_item.ID;
                        reward.quality = m_item.Item_Quality;
                        reward.type = 1;
                        reward.count = item.count;
                        rewards.Add(reward);
                        itemIds.Add(reward.itemid);
                        itemCounts.Add(reward.count);
                        ItemModel.Ins.UpdateItem(itemIds.ToArray(), itemCounts.ToArray());
                        break;
                    }
                case 2:
                    reward.itemid = item.id;
                    reward.quality = item.quality;
                    reward.type = 1;
                    reward.count = item.count;
                    rewards.Add(reward);
                    itemIds.Add(reward.itemid);
                    itemCounts.Add(reward.count);
                    ItemModel.Ins.UpdateItem(itemIds.ToArray(), itemCounts.ToArray());
                    break;
                case 3:
                    {
                        // EquipGet takes parallel lists of ids and qualities; here each list holds
                        // one entry.
                        var ids = new List<int>();
                        var qualits = new List<int>();
                        reward.itemid = item.id;
                        reward.quality = item.quality;
                        reward.count = item.count;
                        reward.type = 2;
                        ids.Add(reward.itemid);
                        qualits.Add(reward.quality);
                        HeroModel.Ins.EquipGet(ids, qualits);
                        rewards.Add(reward);
                        break;
                    }
                case 4:
                    reward.itemid = item.id;
                    reward.quality = item.quality;
                    reward.type = 1;
                    reward.count = item.count;
                    rewards.Add(reward);
                    // The offer id minus 40000 is matched against the camp skill ID, and the
                    // pieces are added to that skill and saved at once.
                    CampSkillModel.Ins.campSkillInfos.Find(a => a.ID == reward.itemid - 40000).PieceCount += item.count;
                    Trunk.SaveMgr.SetCampSkillInfo(CampSkillModel.Ins.campSkillInfos);
                    break;

            }

            Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(rewards), false);

            // Only this slot switches to the sold view; the other slots are not redrawn.
            _refreshItem_State(true, ItemCont.GetChild(index));
            item.done = true;
            Trunk.SaveMgr.SetRiskShopInfo(RiskShopModel.Ins.RiskShopInfo);
        }
        /// <summary>
        /// Rerolls are refused once three have been used in the period, and silently while the
        /// cooldown runs. The ad callback raises the count, regenerates the offers, stops the
        /// cooldown loop and redraws, which restarts both timers.
        /// </summary>
        public void OnClickRefresh()
        {
            if (RiskShopModel.Ins.RiskShopInfo.refreshCount >= 3)
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("最多刷新三次，请明天再来!"), false);
                return;
            }
            if (isCding) return;
            Trunk.AdsMgr.ShowAd(() =>
            {
                RiskShopModel.Ins.RiskShopInfo.refreshCount++;
                RiskShopModel.Ins.RefreshRiskShopInfo();
                Trunk.TimerMgr.ClearTimer(refreshTimer);
                _refreshShow();

            }, "RiskShopRefresh");
        }

        /// <summary>
        /// Time elapsed since the last reroll is capped at refreshCd1, so refreshLeftTime never
        /// starts below zero; for example, 120 elapsed gives 300 - 120 = 180 left, shown as 03:00.
        /// </summary>
        private void _refreshTimer()
        {
            isMax = RiskShopModel.Ins.RiskShopInfo.refreshCount >= 3;
            var elapsed = TimerUtil.GetNowSeconds() - RiskShopModel.Ins.RiskShopInfo.timeRefresh;
            elapsed = Math.Min(refreshCd1, elapsed);
            isCding = (!isMax && elapsed < refreshCd1);
            // With no rerolls used yet there is never a cooldown, whatever timeRefresh holds.
            if (RiskShopModel.Ins.RiskShopInfo.refreshCount == 0)
            {
                isCding = false;
            }
            refreshLeftTime = refreshCd1 - elapsed;
            Counter.text = $"{RiskShopModel.Ins.RiskShopInfo.refreshCount}/3";
            if (!isCding)
            {
                Trunk.TimerMgr.ClearTimer(refreshTimer);
                CDObj.SetActive(false);
                return;
            }
            if (isMax)
            {
                CDObj.SetActive(false);
                return;
            }

            CDObj.SetActive(true);
            RefreshTimer.text = sec_to_hms1(refreshLeftTime);
            refreshTimer = Trunk.TimerMgr.DoLoop(1000, () =>
            {
                // The check comes before the decrement, so the loop clears itself and hides the
                // cooldown at zero without showing a negative value.
                if (refreshLeftTime <= 0)
                {
                    Trunk.TimerMgr.ClearTimer(refreshTimer);
                    CDObj.SetActive(false);
                    // the cooldown is over
                    isCding = false;
                    return;
                }
                refreshLeftTime--;
                RefreshTimer.text = sec_to_hms1(refreshLeftTime);
            });
        }
        protected override void OnClose()
        {
            base.OnClose();
        }

        /// <summary>
        /// Clears both loop timers so that no tick runs against a destroyed panel.
        /// </summary>
        private void OnDestroy()
        {
            Trunk.TimerMgr.ClearTimer(couterTimer);
            Trunk.TimerMgr.ClearTimer(refreshTimer);
        }

        /// <summary>
        /// Formats the time as HH:MM:SS with zero padding; for example, 3725 becomes 01:02:05, 125
        /// becomes 00:02:05 and 5 becomes 00:00:05.
        /// </summary>
        private string sec_to_hms(long duration)
        {
            TimeSpan t = new TimeSpan(0, 0, Convert.ToInt32(duration));
            string durationTime = "";
            if (t.Hours > 0)
            {
                durationTime = string.Format("{0:00}", t.Hours) + ":" + string.Format("{0:00}", t.Minutes) + ":" +
                               string.Format("{0:00}", t.Seconds);
            }

            if (t.Hours == 0 && t.Minutes > 0)
            {
                durationTime = "00" + ":" + string.Format("{0:00}", t.Minutes) + ":" + string.Format("{0:00}", t.Seconds);
            }

            if (t.Hours == 0 && t.Minutes == 0)
            {
                durationTime = "00:00" + ":" + string.Format("{0:00}", t.Seconds);
            }

            return durationTime;
        }

        /// <summary>
        /// Formats the time as MM:SS for the reroll cooldown, for example 180 becomes 03:00; only
        /// values under an hour are handled, and the 300 cap keeps the cooldown within that range.
        /// </summary>
        private string sec_to_hms1(long duration)
        {
            TimeSpan t = new TimeSpan(0, 0, Convert.ToInt32(duration));
            string durationTime = "";
           
            if (t.Hours == 0 && t.Minutes > 0)
            {
                durationTime = string.Format("{0:00}", t.Minutes) + ":" + string.Format("{0:00}", t.Seconds);
            }

            if (t.Hours == 0 && t.Minutes == 0)
            {
                durationTime = "00" + ":" + string.Format("{0:00}", t.Seconds);
            }


            return durationTime;
        }
    }
}
