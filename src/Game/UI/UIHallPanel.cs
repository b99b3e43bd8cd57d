/*
 * Main hall screen. On open it fills the player header from PlayerModel, selects the tab named by
 * HallParam, and keeps the header current through EventMgr listeners registered in OnAddListener.
 * OnClickTab enforces unlock conditions, switches the active CardTab and starts tutorial steps 7,
 * 8 or 9 when the saved guide step matches. The PlayGuideStep and StopGuideStep pairs lend tab
 * contents or group widgets to a tutorial overlay and take them back. The shop and chapter red
 * dots are each derived from several child dots and recomputed whenever one child changes.
 */
using System;
using Coffee.UIEffects;
using DG.Tweening;
using Game.Util;
using Spine.Unity;
using static Game.Trunk;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIHallPanel : UIPanelBase
    {
        public Text Lv;
        public Image Exp;
        public Text Name;
        public Image HeadIcon;
        public Text Fight;
        public Text Energy;
        public Text EnergyTimer;
        public Text Coin;
        public Text Money;
        public Text Cup;

        public CardTab DefaultTab;
        public CardTab ShopTab;

        public CardTab SoliderTab;

        public UICardGroup CardGroup;
        public UIShopGroup ShopGroup;

        public UIChapterGroup ChapterGroup;

        public GameObject CubObj;
        public GameObject CoinObj;
        public Transform Cont;
        public CardTab HeroTab;

        /// <summary>
        /// Set by the matching PlayGuideStep call and read back by its Stop call, so each Stop must
        /// follow its Play.
        /// </summary>
        private Transform shopCont;
        private Transform soliderCont;
        private Transform chapterCont;

        /// <summary>
        /// The selected tab. It is null until the first OnClickTab and again after OnClose.
        /// </summary>
        private CardTab CurTab;
        public Button AddEnergyBtn;

        bool CamppLock;
        public CardTab CampTab;

        public GameObject chapterRedPoint;
        public GameObject handMonsterRedPoint;
        public GameObject sevenDayRedPoint;

        /// <summary>
        /// Open parameter naming the starting tab: "default", "shop", "solider" or "risk". Any
        /// other value selects no tab.
        /// </summary>
        public class HallParam : UIParam
        {
            public string tab;

            public HallParam(string tab = "default")
            {
                this.tab = tab;
            }
        }

        //记录按钮红点状态变化
        public GameObject normalRedPoint;
        public GameObject limitRedPoint;
        public GameObject equipRedPoint;
        public GameObject superBoxRedPoint;
        public GameObject brickBoxRedPoint;
        public GameObject skillBoxRedPoint;
        public GameObject coinRedPoint;
        public GameObject moneyRedPoint;
        public GameObject ShopRedPoint;
        public GameObject CampLvUpRedPoint;
        public GameObject CampRedPoint;


        protected override void OnInit(UIParam param)
        {
            base.OnInit(param);


        }

        protected override void OnAddListener()
        {
            base.OnAddListener();

            // Registered here and removed by event code in OnRemoveListener, so any new listener
            // needs a matching removal there.
            EventMgr.AddListener(ClientEventCode.UpdateCoin, OnUpdateCoin);
            EventMgr.AddListener(ClientEventCode.UpdateEnergy, OnUpdateEnergy);
            EventMgr.AddListener(ClientEventCode.UpdateEnergyTimer, OnUpdateEnergyTimer);
            EventMgr.AddListener(ClientEventCode.UpdateMoney, OnUpdateMoney);
            EventMgr.AddListener(ClientEventCode.UpdateCup, OnUpdateCup);
            EventMgr.AddListener(ClientEventCode.UpdateExp, OnUpdateExp);
            EventMgr.AddListener(ClientEventCode.UpdateName, OnUpdateName);
            EventMgr.AddListener(ClientEventCode.UpdateHeadIcon, OnUpdateHeadIcon);
            EventMgr.AddListener(ClientEventCode.UpdataFightValue, OnUpdateFightValue);

            // These two events re-run the red dot checks, and both checks also update the shared
            // chapter dot.
            EventMgr.AddListener(ClientEventCode.OnGetSevenDay, _refreshSevenDayRedPoint);
            EventMgr.AddListener(ClientEventCode.OnGetHandMonster, _refreshHandMonsterRedPoint);
        }

        protected override void OnRemoveListener()
        {
            base.OnRemoveListener();
            EventMgr.RemoveListener(ClientEventCode.UpdateCoin);
            EventMgr.RemoveListener(ClientEventCode.UpdateEnergy);
            EventMgr.RemoveListener(ClientEventCode.UpdateEnergyTimer);
            EventMgr.RemoveListener(ClientEventCode.UpdateMoney);
            EventMgr.RemoveListener(ClientEventCode.UpdateCup);
            EventMgr.RemoveListener(ClientEventCode.UpdateExp);
            EventMgr.RemoveListener(ClientEventCode.UpdateName);
            EventMgr.RemoveListener(ClientEventCode.UpdateHeadIcon);
            EventMgr.RemoveListener(ClientEventCode.UpdataFightValue);
            EventMgr.RemoveListener(ClientEventCode.OnGetSevenDay);
            EventMgr.RemoveListener(ClientEventCode.OnGetHandMonster);
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            // Fills the header first. OnUpdateExp(null) inside it never opens the level-up panel.
            PlayerInfoInit();
            CubObj.SetActive(false);

            // param is cast to HallParam, so the panel must be opened with that type.
            switch ((param as HallParam).tab)
            {
                case "default":
                    OnClickTab(DefaultTab);
                    break;
                case "shop":
                    OnClickTab(ShopTab);
                    break;
                case "solider":
                    OnClickTab(SoliderTab);
                    break;
                // "risk" selects the default tab, then opens UIRisk under Cont. The coin bar is
                // swapped for the cup bar until UIRisk's callback swaps them back.
                case "risk":

                    OnClickTab(DefaultTab);
                    CoinObj.SetActive(false);
                    CubObj.SetActive(true);
                    PanelMgr.Open<UIRisk>(new UIRisk.Param(() =>
                    {
                        CoinObj.SetActive(true);
                        CubObj.SetActive(false);
                    }));
                    // Reparenting right after Open relies on PanelMgr.Get returning the instance
                    // just opened.
                    PanelMgr.Get<UIRisk>().transform.SetParent(Cont);
                    break;
            }
            ShopGroup.RefreshShopInfo();
            _refreshAddEnergyBtnState();
            // Both handlers ignore their argument, so null is passed.
            _refreshHandMonsterRedPoint(null);
            _refreshSevenDayRedPoint(null);
            // The "zombies_register" preference is set to 1 the first time the hall opens and left
            // alone afterwards.
            if (PlayerPrefs.GetInt("zombies_register") == 0)
            {
                PlayerPrefs.SetInt("zombies_register", 1);
            }
        }

        /// <summary>
        /// Moves the shop tab's first child under the given parent at sibling index 2.
        /// StopGuideStep7_1 puts it back under the tab.
        /// </summary>
        public void PlayGuideStep7_1(Transform parent)
        {
            shopCont = ShopTab.transform.GetChild(0);
            shopCont.SetParent(parent);
            shopCont.SetSiblingIndex(2);
        }

        public void StopGuideStep7_1()
        {
            shopCont.SetParent(ShopTab.transform);
        }

        public void PlayGuideStep7_2(Transform parent)
        {
            ShopGroup.PlayHightSummonGuide(parent);
        }

        public void StopGuideStep7_2()
        {
            ShopGroup.StopHightSummonGuide();
        }

        /// <summary>
        /// Same lending pattern as step 7_1, applied to the soldier tab's first child.
        /// </summary>
        public void PlayGuideStep8_1(Transform parent)
        {
            soliderCont = SoliderTab.transform.GetChild(0);
            soliderCont.SetParent(parent);
            soliderCont.SetSiblingIndex(2);
        }

        public void StopGuideStep8_1()
        {
            soliderCont.SetParent(SoliderTab.transform);
        }

        /// <summary>
        /// Steps 8_2 and 9_2 both hand the card group's guide to the given parent.
        /// </summary>
        public void PlayGuideStep8_2(Transform parent)
        {
            CardGroup.PlayCardGuide(parent);
        }

        public void StopGuideStep8_2()
        {
            CardGroup.StopCardGuide();
        }


        //-----------step9
        public void PlayGuideStep9_1(Transform parent)
        {
            // Same lending pattern, applied to the default tab's first child.
            chapterCont = DefaultTab.transform.GetChild(0);
            chapterCont.SetParent(parent);
            chapterCont.SetSiblingIndex(2);
        }

        public void StopGuideStep9_1()
        {
            chapterCont.SetParent(DefaultTab.transform);
        }

        public void PlayGuideStep9_2(Transform parent)
        {
            CardGroup.PlayCardGuide(parent);
        }

        public void StopGuideStep9_2()
        {
            CardGroup.StopCardGuide();
        }

        #region 事件

        /// <summary>
        /// Coin changes also re-check whether the camp can level up, since the camp cost includes
        /// coin.
        /// </summary>
        private void OnUpdateCoin(object[] objs)
        {
            Coin.text = Singleton<PlayerModel>.Ins.PlayerInfo.CoinValue.ConvertToKMBTQ();
            RefreshCampLvUp();
        }

        private void OnUpdateEnergy(object[] objs)
        {
            Energy.text = Singleton<PlayerModel>.Ins.PlayerInfo.EnergyValue + "/" + Singleton<PlayerModel>.Ins.PlayerInfo.MaxEnergyValue;
        }

        private void OnUpdateEnergyTimer(object[] objs)
        {
            // The countdown is shown only while energy is below its maximum.
            EnergyTimer.gameObject.SetActive(Singleton<PlayerModel>.Ins.PlayerInfo.EnergyValue < Singleton<PlayerModel>.Ins.PlayerInfo.MaxEnergyValue);
            if (Singleton<PlayerModel>.Ins.PlayerInfo.EnergyValue < Singleton<PlayerModel>.Ins.PlayerInfo.MaxEnergyValue)
            {
                // objs[0] is a count of seconds, and the label shows what is left of the current
                // 300-second cycle. For example, 130 leaves 170, shown as "02:50", and 0 gives
                // "05:00". The fixed leading "0" works because minutes never exceed 5.
                int lastTime = 300 - (int.Parse(objs[0].ToString()) % 300);
                int m = lastTime / 60;
                int s = lastTime % 60;
                EnergyTimer.text = "0" + m + ":" + (s >= 10 ? s.ToString() : ("0" + s.ToString()));
            }
        }

        private void OnUpdateMoney(object[] objs)
        {
            Money.text = Singleton<PlayerModel>.Ins.PlayerInfo.MoneyValue.ToString();
        }

        private void OnUpdateCup(object[] objs)
        {
            Cup.text = Singleton<PlayerModel>.Ins.PlayerInfo.CupValue.ToString();
        }

        /// <summary>
        /// objs[0], when given, is a bool saying the player levelled up. Null, as from
        /// PlayerInfoInit, means a plain redraw.
        /// </summary>
        private void OnUpdateExp(object[] objs)
        {
            // At maximum level the bar is full and the label reads "MAX" at font size 42.
            if (Singleton<PlayerModel>.Ins.PlayerInfo.MaxLv)
            {
                Lv.text = "MAX";
                Lv.fontSize = 42;
                Exp.fillAmount = 1.0f;
            }
            else
            {
                Lv.text = Singleton<PlayerModel>.Ins.PlayerInfo.Lv.ToString();
                Exp.fillAmount = Singleton<PlayerModel>.Ins.PlayerInfo.Exp / (float)AttributeUtil.GetPlayerCostExp(Singleton<PlayerModel>.Ins.PlayerInfo.Lv);
                // After a level-up below the maximum, the card group re-checks which cards are
                // held.
                if (objs != null && bool.Parse(objs[0].ToString()))
                {
                    CardGroup.RefreshGetCard();
                }
            }

            // The level-up panel opens for any level-up, including the one that reaches the
            // maximum.
            if (objs != null && bool.Parse(objs[0].ToString()))
            {
                PanelMgr.Open<UIPlayerLvUp>();
            }
            // The fight value is refreshed through the event, so OnUpdateFightValue runs through
            // its listener.
            EventMgr.EventTrigger(ClientEventCode.UpdataFightValue);
        }

        private void OnUpdateName(object[] objs)
        {
            Name.text = Singleton<PlayerModel>.Ins.PlayerInfo.Name;
        }

        private void OnUpdateHeadIcon(object[] objs)
        {
            HeadIcon.sprite = ResLoad.GetSprite("CommonAtlas", Singleton<PlayerModel>.Ins.PlayerInfo.HeadIcon);
        }

        private void OnUpdateFightValue(object[] objs)
        {
            this.Fight.text = MathUtil.GetTotalFight().ToString();
        }

        #endregion

        public void PlayerInfoInit()
        {
            // Refreshes level and bar and fires the fight event without the level-up popup. Coin
            // goes through OnUpdateCoin, so the camp red dot updates too.
            OnUpdateExp(null);
            Name.text = Singleton<PlayerModel>.Ins.PlayerInfo.Name;
            HeadIcon.sprite = ResLoad.GetSprite("CommonAtlas", Singleton<PlayerModel>.Ins.PlayerInfo.HeadIcon);
            OnUpdateCoin(null);
            OnUpdateCup(null);
            Energy.text = Singleton<PlayerModel>.Ins.PlayerInfo.EnergyValue + "/" + Singleton<PlayerModel>.Ins.PlayerInfo.MaxEnergyValue;
            Money.text = Singleton<PlayerModel>.Ins.PlayerInfo.MoneyValue.ToString();
        }

        public void OnClickHead()
        {
            PanelMgr.Open<UIPlayerInfo>(null);
        }

        public void OnClickTab(CardTab tab)
        {
            // The camp tab needs SysUtil's camp lock cleared, and the hero tab needs PassedChapter
            // of at least 1004. Otherwise a tip shows and the selection does not change.
            if (tab == CampTab && Singleton<SysUtil>.Ins.CampLock)
            {
                PanelMgr.Open<UITip>(new UITip.Param("通关2-5解锁"));
                return;
            }
            if (tab == HeroTab && Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter < 1004)
            {
                PanelMgr.Open<UITip>(new UITip.Param("通关3-8解锁"));
                return;
            }

            // The old tab is deselected first, so its Exit runs before the new tab's Enter.
            if (CurTab != null)
            {
                CurTab.ShowCardState(false);
            }

            CurTab = tab;
            CurTab.ShowCardState(true);
            // Step 7 is read from SaveMgr.currentStep, while steps 8 and 10 use GetGuideStep.
            if (CurTab == ShopTab && SaveMgr.currentStep == 7)
            {
                PanelMgr.Get<UIGuidePanel>().PlayGuideStep7();
            }
            if (CurTab == SoliderTab && SaveMgr.GetGuideStep() == 8)
            {
                PanelMgr.Get<UIGuidePanel>().PlayGuideStep8();
            }
            // At guide step 10, selecting the default tab advances the step-9 counter and replays
            // it, but only when the guide panel exists.
            if(CurTab == DefaultTab && SaveMgr.GetGuideStep() == 10)
            {
                var gp = PanelMgr.Get<UIGuidePanel>();
                if(gp != null)
                {
                    gp.guide9step++;
                    gp.PlayGuideStep9();
                }
            }
        }

        public void OnClickAddEnergy()
        {
            // The ad is offered only below max energy. After the ad, the purchase count rises,
            // UpdateEnergy receives 50 and the button state is re-checked.
            if (Singleton<PlayerModel>.Ins.PlayerInfo.EnergyValue < Singleton<PlayerModel>.Ins.PlayerInfo.MaxEnergyValue)
            {
                PanelMgr.Open<UIAdsTip>(new UIAdsTip.Param(Singleton<PlayerModel>.Ins.PlayerInfo.EnergyBuyCount, () =>
                {
                    AdsMgr.ShowAd(() =>
                    {
                        Singleton<PlayerModel>.Ins.PlayerInfo.EnergyBuyCount++;
                        Singleton<PlayerModel>.Ins.UpdateEnergy(50);
                        _refreshAddEnergyBtnState();
                    }, "Recharge");
                }));
            }
            else
            {
                PanelMgr.Open<UITip>(new UITip.Param("体力值已满..."));
            }
        }

        void _refreshAddEnergyBtnState()
        {
            // The button stays usable while the purchase count is 0, 1 or 2.
            AddEnergyBtn.interactable = Singleton<PlayerModel>.Ins.PlayerInfo.EnergyBuyCount < 3;
        }

        public void OnClickAddMoney()
        {
            // Switching only when needed avoids re-running OnClickTab's guide checks for the
            // current tab.
            if (ShopTab != CurTab)
            {
                OnClickTab(ShopTab);
            }
            ShopGroup.ShowMoneyAndCoin();
        }

        public void OnClickAddCoin()
        {
            if (ShopTab != CurTab)
            {
                OnClickTab(ShopTab);
            }
            ShopGroup.ShowMoneyAndCoin();
        }

        public void OnClickGetEquip()
        {
            // This always calls OnClickTab. Reselecting the shop does not re-enter it, because
            // ShowCardState ignores an unchanged state, but the guide checks still run.
            OnClickTab(ShopTab);
            ShopGroup.ShowGetEquip();
        }

        protected override void OnClose()
        {
            base.OnClose();
            // Deselecting runs the tab's Exit and clears CurTab, so on the next open the chosen
            // tab's Enter runs again.
            if (CurTab != null)
            {
                CurTab.ShowCardState(false);
            }
            CurTab = null;
            PanelMgr.Close<UIGMPanel>();
        }

        /// <summary>
        /// Greys the camp tab when the camp system is in SysUtil's locked set and restores its
        /// colour otherwise. The click lock is checked separately in OnClickTab.
        /// </summary>
        public void RefreshCampSys()
        {
            if (Singleton<SysUtil>.Ins.LockSys.Contains((int)ESysCode.Camp))
            {
                CamppLock = true;
                CampTab.SetTabState(false);
            }
            else
            {
                CamppLock = false;
                CampTab.SetTabState(true);
            }
        }

        /// <summary>
        /// The hand-monster dot shows while any monster's reward is still unclaimed. The chapter
        /// dot is then the OR of this dot and the seven-day dot.
        /// </summary>
        void _refreshHandMonsterRedPoint(object[] objs)
        {
            var monsterList = HandMonsterUtil.Ins.MonsterList;
            bool has = false;
            for (int i = 0; i < monsterList.Count; ++i)
            {
                if(monsterList[i].GetReward == false)
                {
                    has = true;
                    break;
                }
            }
            handMonsterRedPoint.gameObject.SetActive(has);
            chapterRedPoint.gameObject.SetActive(handMonsterRedPoint.activeSelf || sevenDayRedPoint.activeSelf);
        }

        void _refreshSevenDayRedPoint(object[] objs)
        {
            var sevenDaySign = SaveMgr.GetSevenDaySign();
            // The seven-day dot shows while SaveMgr's sign flag is false.
            sevenDayRedPoint.gameObject.SetActive(!sevenDaySign);
            chapterRedPoint.gameObject.SetActive(handMonsterRedPoint.activeSelf || sevenDayRedPoint.activeSelf);
        }

        /// <summary>
        /// Each shop refresher sets its own dot, then recomputes the shop tab dot as the OR of all
        /// eight child dots. A child keeps its state until its own refresher runs again.
        /// </summary>
        public void RefreshNormalRedPoint(bool has)
        {
            normalRedPoint.gameObject.SetActive(has);
            ShopRedPoint.SetActive(normalRedPoint.activeSelf || limitRedPoint.activeSelf || equipRedPoint.activeSelf || superBoxRedPoint.activeSelf
                 || brickBoxRedPoint.activeSelf || coinRedPoint.activeSelf || moneyRedPoint.activeSelf || skillBoxRedPoint.activeSelf);
        }

        public void RefreshLimitRedPoint(bool has)
        {
            limitRedPoint.gameObject.SetActive(has);
            ShopRedPoint.SetActive(normalRedPoint.activeSelf || limitRedPoint.activeSelf || equipRedPoint.activeSelf || superBoxRedPoint.activeSelf
                || brickBoxRedPoint.activeSelf || coinRedPoint.activeSelf || moneyRedPoint.activeSelf || skillBoxRedPoint.activeSelf);
        }

        public void RefreshEquipRedPoint(bool has)
        {
            equipRedPoint.gameObject.SetActive(has);
            ShopRedPoint.SetActive(normalRedPoint.activeSelf || limitRedPoint.activeSelf || equipRedPoint.activeSelf || superBoxRedPoint.activeSelf
                 || brickBoxRedPoint.activeSelf || coinRedPoint.activeSelf || moneyRedPoint.activeSelf || skillBoxRedPoint.activeSelf);
        }


        public void RefreshSuperBoxRedPoint(bool has)
        {
            superBoxRedPoint.gameObject.SetActive(has);
            ShopRedPoint.SetActive(normalRedPoint.activeSelf || limitRedPoint.activeSelf || equipRedPoint.activeSelf || superBoxRedPoint.activeSelf
                || brickBoxRedPoint.activeSelf || coinRedPoint.activeSelf || moneyRedPoint.activeSelf || skillBoxRedPoint.activeSelf);
        }

        public void RefreshBrickBoxRedPoint(bool has)
        {
            brickBoxRedPoint.gameObject.SetActive(has);
            ShopRedPoint.SetActive(normalRedPoint.activeSelf || limitRedPoint.activeSelf || equipRedPoint.activeSelf || superBoxRedPoint.activeSelf
                || brickBoxRedPoint.activeSelf || coinRedPoint.activeSelf || moneyRedPoint.activeSelf || skillBoxRedPoint.activeSelf);
        }

        public void RefreshSkillBoxRedPoint(bool has)
        {
            skillBoxRedPoint.gameObject.SetActive(has);
            ShopRedPoint.SetActive(normalRedPoint.activeSelf || limitRedPoint.activeSelf || equipRedPoint.activeSelf || superBoxRedPoint.activeSelf
                || brickBoxRedPoint.activeSelf || coinRedPoint.activeSelf || moneyRedPoint.activeSelf || skillBoxRedPoint.activeSelf);
        }

        public void RefreshCoinRedPoint(bool has)
        {
            coinRedPoint.gameObject.SetActive(has);
            ShopRedPoint.SetActive(normalRedPoint.activeSelf || limitRedPoint.activeSelf || equipRedPoint.activeSelf || superBoxRedPoint.activeSelf
                || brickBoxRedPoint.activeSelf || coinRedPoint.activeSelf || moneyRedPoint.activeSelf || skillBoxRedPoint.activeSelf);
        }

        public void RefreshMoneyRedPoint(bool has)
        {
            moneyRedPoint.gameObject.SetActive(has);
            ShopRedPoint.SetActive(normalRedPoint.activeSelf || limitRedPoint.activeSelf || equipRedPoint.activeSelf || superBoxRedPoint.activeSelf
                || brickBoxRedPoint.activeSelf || coinRedPoint.activeSelf || moneyRedPoint.activeSelf || skillBoxRedPoint.activeSelf);
        }


        /// <summary>
        /// The level-up dot shows when both coin and brick cover the cost for the current camp
        /// level.
        /// </summary>
        public void RefreshCampLvUp()
        {
            int CostCoin = AttributeUtil.GetCampCostCoin(Singleton<CampModel>.Ins.CampInfo.Level);
            int CostBrick = AttributeUtil.GetCampCostBrick(Singleton<CampModel>.Ins.CampInfo.Level);
            bool has = ((CostCoin <= Singleton<PlayerModel>.Ins.PlayerInfo.CoinValue) && (CostBrick <= Singleton<PlayerModel>.Ins.PlayerInfo.BrickValue));
            CampLvUpRedPoint.SetActive(has);

            // The camp counts as locked before chapter 1002, or within 1002 before node 5. For
            // example, 1002 node 4 is locked, 1002 node 5 is open, and 1003 is open at any node.
            // The camp dot needs the level-up dot and no lock.
            bool campLocked = (Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter < 1002)
                || ((Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter == 1002) && (Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapterNode < 5));
            CampRedPoint.SetActive(CampLvUpRedPoint.activeSelf && !campLocked);
        }

        private void OnDestroy()
        {
            // The shop group is torn down along with the panel.
            ShopGroup.Destroy();
        }

        /// <summary>
        /// Test hooks that trigger LogEventMgr output and individual log events directly.
        /// </summary>
        public void Test_OuPut()
        {
            Trunk.LogEventMgr.OutPut();
        }

        public void Test_Register()
        {
            Trunk.LogEventMgr.Register_Event();
        }

        public void Test_Retention()
        {
            Trunk.LogEventMgr.Retention_Event();
        }

        public void Test_Behavior()
        {
        }

        public void Test_Purchase()
        {
            Trunk.LogEventMgr.Purchase_Event("Purchase  ceshi!!!!!!!!!!!");
        }

        public void Test_CustomRegister()
        {
            Trunk.LogEventMgr.CustomRegister_Event();
        }
    }
}
