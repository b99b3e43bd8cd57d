/*
 * Runs the hall's shop tab. It orders the shop entries by lock state, handles three kinds of card
 * summon, and drives eight ad-rewarded boxes: equipment, super weapon, brick, skill, common
 * summon, limited summon, coin and money. All eight boxes follow one pattern. A refresh method
 * reads the box's ShopItemInfo from ShopModel and turns its buyTime into seconds of cooldown left.
 * A watch method then runs a repeating countdown, redraws the labels and sets the hall panel's red
 * point. Each click handler checks the count cap and the cooldown flag and shows an ad; the ad
 * callback grants the reward, bumps buyCount and buyTime, saves, and refreshes so the next
 * cooldown starts.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Linq;
using DG.Tweening;
using Game.Util;
using Coffee.UIEffects;


namespace Game.UI
{
    public class UIShopGroup : UIHallTab
    {
        /// <summary>
        /// Views built by ShowItemList, one per shop config entry except the last two; null until
        /// that first call.
        /// </summary>
        private ShopItemView[] itemViews;

        /// <summary>
        /// Parent of the shop entry objects. _refreshItemList expects its first four children to be
        /// the entries for ids 1001 to 1004, in that order.
        /// </summary>
        public Transform ItemCont;

        /// <summary>
        /// Card id to draw weight for common summons, filled once by InitSummonOdd from the
        /// SummonCard config. Only positive weights are kept.
        /// </summary>
        private Dictionary<int, int> CommonSummonOddDic;
        /// <summary>
        /// Card id to draw weight for high summons. OnClickHighSummon sorts it ascending by weight
        /// before passing it to DrawCards.
        /// </summary>
        private Dictionary<int, int> HighSummonOddDic;
        /// <summary>
        /// Card id to draw weight for limited summons, built in the same pass as the other two
        /// tables.
        /// </summary>
        private Dictionary<int, int> LimitSummonOddDic;

        public Text CommonCountTxt;
        public Text LimitCountTxt;

        public GameObject MoneyObj;
        public GameObject EnergyObj;

        public ScrollRect ViewScroll;

        /// <summary>
        /// Image whose sprite is set by _refreshHightSummonCount to show how many high summons
        /// remain until the guaranteed quality-3 card.
        /// </summary>
        public Image LimitCount;

        /// <summary>
        /// Local copy of the 3001 buy count. RefreshCommon sets it from ShopModel, and the retry
        /// callback in DrawCards bumps it before summoning again.
        /// </summary>
        int CurCommonCount = 0;
        public Button CommonBtn;
        /// <summary>
        /// Local copy of the 3003 buy count, kept the same way as CurCommonCount for limited
        /// summons.
        /// </summary>
        int CurLimitCount = 0;
        public Button LimitBtn;
        /// <summary>
        /// Divisor for the ratios logged by OnClickCommonSummonTest; no shown code changes it from
        /// zero.
        /// </summary>
        int totalCount = 0;

        /// <summary>
        /// Splits the SummonCard config into the three weight tables. The null check on
        /// CommonSummonOddDic makes this run only once per instance, so repeated Enter calls reuse
        /// the tables. A card can appear in several tables if more than one of its odds is
        /// positive. If two rows share an ID, the later row's weight overwrites the earlier one.
        /// </summary>
        private void InitSummonOdd()
        {
            SummonCard[] odds = Trunk.ConfigMgr.SummonCardData.SummonCard;
            if (CommonSummonOddDic == null)
            {
                CommonSummonOddDic = new Dictionary<int, int>();
                HighSummonOddDic = new Dictionary<int, int>();
                LimitSummonOddDic = new Dictionary<int, int>();
                for (int i = 0; i < odds.Length; i++)
                {
                    SummonCard odd = odds[i];
                    if (odd.CommonOdd > 0)
                    {
                        CommonSummonOddDic[odd.ID] = odd.CommonOdd;
                    }
                    if (odd.HighOdd > 0)
                    {
                        HighSummonOddDic[odd.ID] = odd.HighOdd;
                    }
                    if (odd.LimitOdd > 0)
                    {
                        LimitSummonOddDic[odd.ID] = odd.LimitOdd;
                    }
                }
            }
        }

        public GameObject hightSummonBtn;
        private Transform hightSummonPar;
        public UIHallPanel hallPanel;

        /// <summary>
        /// Loads the shop atlas and the summon tables, then shows the money display instead of the
        /// energy display while this tab is active. Exit reverses all three steps.
        /// </summary>
        public override void Enter()
        {
            base.Enter();
            ResLoad.PutAtlas("UIShopAtlas");
            InitSummonOdd();
            MoneyObj.SetActive(true);
            EnergyObj.SetActive(false);
            // a kind unlocked after the hall opened (the chapter tab unlocks it after its story): its box starts now
            bool heroUnlocked = _lockedItems.Contains(1001) && !Singleton<SysUtil>.Ins.HeroLock;
            bool campUnlocked = _lockedItems.Contains(1004) && !Singleton<SysUtil>.Ins.CampLock;
            if (heroUnlocked || campUnlocked)
            {
                // The list is rebuilt first, so that 1001 or 1004 has left _lockedItems before the
                // box refresh below checks it; otherwise that refresh would return early with the
                // red point off.
                _refreshItemList();
                if (heroUnlocked) _refreshEquipBox();
                if (campUnlocked) _refreshSkillBox();
            }
        }

        /// <summary>
        /// Builds the entry views once. It creates items.Length - 2 views, so the last two config
        /// entries never get a view. Entries whose ID is 1004 or 1005 are created in the hidden
        /// state and then moved to the end of ItemCont.
        /// </summary>
        private void ShowItemList()
        {
            ShopItem[] items = Trunk.ConfigMgr.ShopItemData.ShopItem;
            List<int> hideIds = new List<int>();
            hideIds.Add(1004); hideIds.Add(1005);

            if (itemViews == null)
            {
                // Example: a config with 7 ShopItem rows yields 5 views, for rows 0 to 4. Each
                // view gets a one-based slot number, i + 1.
                itemViews = new ShopItemView[items.Length - 2];
                GameObject prefab = ResCache.Get<GameObject>("ShopItemView");
                List<GameObject> plusIcons = new List<GameObject>();
                for (int i = 0; i < itemViews.Length; i++)
                {
                    GameObject obj = GameObject.Instantiate(prefab, ItemCont);
                    obj.transform.localScale = Vector3.one;
                    itemViews[i] = obj.GetComponent<ShopItemView>();
                    bool hide = hideIds.Contains(items[i].ID);
                    itemViews[i].InitItem(i + 1, items[i], null, hide);
                    if (hide)
                    {
                        plusIcons.Add(obj);
                    }
                }
                // Runs after every view exists, so the hidden entries end up after all visible
                // ones, in the order they were created.
                for (int i = 0; i < plusIcons.Count; i++)
                {
                    plusIcons[i].transform.SetAsLastSibling();
                }
            }
        }

        /// <summary>
        /// Sorts ids 1001 to 1004 into _unLockedItems and _lockedItems using the hero lock for 1001
        /// and the camp lock for 1004. It then reorders the entries under ItemCont and shows each
        /// entry's last child only for locked kinds. _refreshEquipBox and _refreshSkillBox read
        /// _lockedItems afterwards, so this method must run before them.
        /// </summary>
        private void _refreshItemList()
        {
            _unLockedItems = new List<int>();
            _lockedItems.Clear();
            for (int id = 1001; id < 1005; id++)
            {
                if (id == 1001)
                {
                    if (!Singleton<SysUtil>.Ins.HeroLock)
                    {
                        _unLockedItems.Add(id);
                    }
                    else
                    {
                        _lockedItems.Add(id);
                    }
                }
                if (id == 1004)
                {
                    if (!Singleton<SysUtil>.Ins.CampLock)
                    {
                        _unLockedItems.Add(id);
                    }
                    else
                    {
                        _lockedItems.Add(id);
                    }
                }
                else
                {
                    _unLockedItems.Add(id);
                }
            }

            // The id-to-entry map is built only on the first call, from the current child order.
            // Later calls reorder the children with SetAsLastSibling, so rebuilding from child
            // indexes would map ids to the wrong entries.
            if (itemMap.Count <= 0)
            {
                for (int id = 1001; id < 1005; id++)
                {
                    itemMap.Add(id, ItemCont.GetChild(id - 1001));
                }
            }

            // Unlocked entries are each moved to the end first and locked entries after them. Each
            // move pushes the entry behind all earlier ones, so the final order is every unlocked
            // entry followed by every locked one.
            for (int i = 0; i < _unLockedItems.Count; i++)
            {
                Transform item = itemMap[_unLockedItems[i]];
                // The last child of an entry is switched off for unlocked kinds and switched on
                // for locked kinds below.
                item.GetChild(item.childCount - 1).gameObject.SetActive(false);
                item.transform.SetAsLastSibling();
            }

            for (int i = 0; i < _lockedItems.Count; i++)
            {
                Transform item = itemMap[_lockedItems[i]];
                item.GetChild(item.childCount - 1).gameObject.SetActive(true);
                item.transform.SetAsLastSibling();
            }
        }

        /// <summary>
        /// Full redraw of every box and summon panel. _refreshItemList goes first because the
        /// equipment and skill refreshes depend on the _lockedItems list it builds.
        /// </summary>
        public void RefreshShopInfo()
        {
            _refreshItemList();
            _refreshEquipBox();
            _refreshSuperBox();
            _refreshBrickBox();
            _refreshSkillBox();
            _refreshAddCoin();
            _refreshAddMoney();
            _refreshCommonSummonBox(true);
            _refreshlimitSummonBox(true);
        }

        /// <summary>
        /// ScrollRect's vertical normalized position is 0 at the bottom. A view scrolled above a
        /// quarter of the way up is tweened to the bottom over 0.3 seconds; otherwise it is left
        /// where it is.
        /// </summary>
        public void ShowMoneyAndCoin()
        {
            if(ViewScroll.verticalNormalizedPosition> 0.25f)
            {
                ViewScroll.DOVerticalNormalizedPos(0f, 0.3f, false);
            } 
        }

        /// <summary>
        /// Tweens the list to its vertical midpoint over 0.3 seconds, without snapping.
        /// </summary>
        public void ShowGetEquip()
        {
            ViewScroll.DOVerticalNormalizedPos(0.5f, 0.3f, false);
        }

        /// <summary>
        /// Undoes what Enter set up. The countdown timers are not cleared here, only in Destroy.
        /// </summary>
        public override void Exit()
        {
            base.Exit();
            ResLoad.ClearAtlas("UIShopAtlas");
            MoneyObj.SetActive(false);
            EnergyObj.SetActive(true);
        }


        #region 普招

        /// <summary>
        /// Shows remaining uses of item 3001 out of 5 and disables the button once 5 have been
        /// used. A missing info record counts as 0 uses. Example: buyCount 2 gives "3/5" and an
        /// active button.
        /// </summary>
        public void RefreshCommon()
        {
            ShopItemInfo info = Singleton<ShopModel>.Ins.GetItemInfo(3001);
            CurCommonCount = info != null ? info.buyCount : 0;
            CommonCountTxt.text = string.Format("{0}/{1}", 5 - CurCommonCount, 5);
            CommonBtn.interactable = CurCommonCount < 5;
        }

        #endregion

        #region 限定

        /// <summary>
        /// Same scheme as RefreshCommon, but for item 3003. Example: buyCount 5 gives "0/5" and a
        /// non-interactable button.
        /// </summary>
        public void RefreshLimit()
        {

            ShopItemInfo info = Singleton<ShopModel>.Ins.GetItemInfo(3003);
            CurLimitCount = info != null ? info.buyCount : 0;
            LimitCountTxt.text = string.Format("{0}/{1}", 5 - CurLimitCount, 5);
            LimitBtn.interactable = CurLimitCount < 5;
        }

        #endregion

        public void OnClickEquipLockedTip()
        {
            Trunk.PanelMgr.Open<UITip>(new UITip.Param("需要解锁英雄..."), true);
        }

        public void OnClickCampLockedTip()
        {
            Trunk.PanelMgr.Open<UITip>(new UITip.Param("需要解锁营地..."), true);
        }

        

        /// <summary>
        /// Calls OnClickHighSummon 1000 times; each call spends 300 money and opens a result panel
        /// while money lasts, and shows the shortage tip once it runs out. It then logs each oddDic
        /// entry's value divided by totalCount.
        /// </summary>
        public void OnClickCommonSummonTest()
        {
            for(int i = 0; i < 1000; i++)
            {
                OnClickHighSummon();
            }
            string result = "";
            foreach(var pair in oddDic)
            {
                result += string.Format("Id_{0}_odd_{1}_", pair.Key, pair.Value / (float)totalCount);
            }
            UnityEngine.Debug.Log(result);
        }

        /// <summary>
        /// A paid high summon costs 300 money and is allowed when MoneyValue is at least 300. The
        /// summon counters are raised before DrawCards runs. _getSummonCards reads the new
        /// TotalHightSummonCount to decide whether this draw is the guaranteed one, and the badge
        /// is redrawn from the same new count.
        /// </summary>
        public void OnClickHighSummon()
        {
            if (Singleton<PlayerModel>.Ins.PlayerInfo.MoneyValue >= 300)
            {
                Singleton<PlayerModel>.Ins.PlayerInfo.TotalSummonCount++;
                Singleton<PlayerModel>.Ins.PlayerInfo.TotalHightSummonCount++;
                _refreshHightSummonCount();
				Singleton<TaskModel>.Ins.UpdateTaskState();

                // Money is deducted only after the counters are bumped and tasks are updated, but
                // before the cards are drawn.
                Singleton<PlayerModel>.Ins.UpdateMoney(-300);
                var sortedDict = from pair in HighSummonOddDic orderby pair.Value ascending select pair;
                DrawCards(sortedDict, 3, 2);
                Singleton<ShopModel>.Ins.SetItemInfo(3002);
            }
            else
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("钞票不足..."), true);
            }
        }

        /// <summary>
        /// Samples 100000 high-summon rounds of three qualities each, 300000 samples in all, which
        /// matches the divisor. It counts quality q in slot q - 1. The logged label prints i, which
        /// is the quality minus one.
        /// </summary>
        public void OnSummonTest2()
        {
            var summonCards = from pair in HighSummonOddDic orderby pair.Value ascending select pair;
            int[] results = new int[4];
            for (int i = 0; i < 100000; i++)
            {
                List<int> qualitys = _getSummonQualitys(2);
                for (int index = 0; index < qualitys.Count; index++)
                {
                    int quality = qualitys[index];
                    results[quality - 1]++;
                }
            }
            for (int i = 0; i < results.Length; i++)
            {
                UnityEngine.Debug.LogError($"高级招募--- 品质{i}结果".ToString() + results[i].ToString() + "---概率" + (results[i] / (float)300000).ToString());
            }
        }

        /// <summary>
        /// Samples 10000 common-summon rounds of three qualities each, 30000 samples in all. It
        /// logs the count and share of each quality slot.
        /// </summary>
        public void OnSummonTest1()
        {
            var summonCards = from pair in CommonSummonOddDic orderby pair.Value ascending select pair;

            int[] results = new int[4];
            for (int i = 0; i < 10000; i++)
            {
                List<int> qualitys = _getSummonQualitys(1);
                for (int index = 0; index < qualitys.Count; index++)
                {
                    int quality = qualitys[index];
                    results[quality - 1]++;
                }
            }
            for (int i = 0; i < results.Length; i++)
            {
                UnityEngine.Debug.LogError($"普通招募--- 品质{i}结果".ToString() + results[i].ToString() + "---概率" + (results[i] / (float)30000).ToString());
            }
        }

        /// <summary>
        /// Samples 10000 limited-summon rounds of three qualities each, and logs the count per slot
        /// divided by 30000.
        /// </summary>
        public void OnSummonTest3()
        {
            var summonCards = from pair in LimitSummonOddDic orderby pair.Value ascending select pair;

            int[] results = new int[4];
            for (int i = 0; i < 10000; i++)
            {
                List<int> qualitys = _getSummonQualitys(3);
                for (int index = 0; index < qualitys.Count; index++)
                {
                    int quality = qualitys[index];
                    results[quality - 1]++;
                }
            }
            for (int i = 0; i < results.Length; i++)
            {
                UnityEngine.Debug.LogError($"限定招募---品质{i}结果".ToString() + results[i].ToString() + "---概率" + (results[i] / (float)30000).ToString());
            }
        }

        Dictionary<int, int> oddDic = new Dictionary<int, int>();

        /// <summary>
        /// Shows how many high summons remain until the next guaranteed one. The guarantee falls on
        /// every count that is a multiple of 10, so the value is 10 minus count mod 10. Example:
        /// count 13 gives 3, then 7, so the sprite named "7" is shown. Count 20 gives 10.
        /// </summary>
        void _refreshHightSummonCount()
        {
            int summonCount = Singleton<PlayerModel>.Ins.PlayerInfo.TotalHightSummonCount % 10;
            summonCount = 10 - summonCount;
            LimitCount.sprite = ResLoad.GetSprite("CommonAtlas", summonCount.ToString());
            LimitCount.SetNativeSize();
        }

        /// <summary>
        /// Rolls the cards for one summon, opens the result panel with a retry callback, and adds
        /// the cards to the player's holdings. Retry calls the matching summon entry point again;
        /// for common and limited it first bumps the local count. The ids returned are the ones
        /// actually granted, including the fixed guide set.
        /// </summary>
        public List<int> DrawCards(IOrderedEnumerable<KeyValuePair<int, int>> summonCards, int numCardsToDraw, int summonType)
        {

            List<int> idList = _getSummonCards(summonType);

            List<int> reward = new List<int>();

            // During save step 7 the random draw is replaced by the fixed ids 2, 3, 3, and the
            // guide panel is told to stop guide 7.
            if (Trunk.SaveMgr.currentStep == 7)
            {
                idList.Clear();
                idList.Add(2); idList.Add(3); idList.Add(3);
                Trunk.PanelMgr.Get<UIGuidePanel>().StopGuide7();
            }

            // Any card id the player does not already hold is listed as new. An unheld id drawn
            // twice is listed twice.
            for (int i = 0; i < idList.Count; i++)
            {
                int cardId = idList[i];
                CardInfo cardInfo = Singleton<HoldCardModel>.Ins.HoldCards.Find(a => a.Id == cardId);
                if (cardInfo == null)
                {
                    reward.Add(cardId);
                }
            }


            // The last argument is the local use count for common (type 1) and limited (type 3)
            // summons, and 0 for high summons (type 2).
            Trunk.PanelMgr.Open<UISummonSuccess>(new SummonSuccessUIParam(idList,
                () => { if(summonType == 2){ OnClickHighSummon(); } else if (summonType == 1) {CurCommonCount++;OnClickCommonSummon(); }else { CurLimitCount++; OnClickLimitSummon(); } },
                summonType, reward, summonType == 1 ? CurCommonCount : (summonType == 2 ? 0 : CurLimitCount)), false);

            List<int> idSoilder = new List<int>();
            for (int i = 0; i < idList.Count; i++)
            {
                Card card = Trunk.ConfigMgr.GetCard(idList[i]);
                if (card != null)
                {
                    idSoilder.Add(card.Solider);
                }
            }

            // Holdings are updated only after the new-card list was built, so "new" is judged
            // against what the player held before this draw.
            Singleton<HoldCardModel>.Ins.UpdateCards(idList);
            return idList;
        }

        /// <summary>
        /// Weights for quality slots 1 to 4 in a common summon. Example: with 50, 35, 10, 5,
        /// quality 1 is the heaviest slot.
        /// </summary>
        int[] commonQualityOdds = new int[] { 50, 35, 10, 5 };
        /// <summary>
        /// High summon weights per quality slot. They favour quality 2 and give quality 3 more
        /// weight than the common table does.
        /// </summary>
        int[] highQualityOdds = new int[] { 25, 45, 22, 8 };
        /// <summary>
        /// Limited summon weights per quality slot. Each entry is passed to the same weighted pick
        /// as the other two tables.
        /// </summary>
        int[] limitQualityOdds = new int[] { 10, 20, 30, 10 };

        /// <summary>
        /// Returns three qualities for a summon type. Type 1 is common, type 2 is high, and any
        /// other value uses the limited table. Each pick adds one to the slot chosen by
        /// MathUtil.GetOdds, so slot 0 becomes quality 1.
        /// </summary>
        private List<int> _getSummonQualitys(int summonType)
        {
            int[] odds;
            switch (summonType)
            {
                case 1:
                    odds = commonQualityOdds;
                    break;
                case 2:
                    odds = highQualityOdds;
                    break;
                default:
                    odds = limitQualityOdds;
                    break;
            }

            List<int> qualitys = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                int quality = MathUtil.GetOdds(odds)+1;
                qualitys.Add(quality);
            }
            return qualitys;
        }



        /// <summary>
        /// Turns three rolled qualities into card ids: for each quality it collects every config
        /// card of that quality and picks one uniformly with Random.Range. The int overload of
        /// Random.Range excludes its upper bound. The method relies on each rolled quality having
        /// at least one card in CardData.
        /// </summary>
        private List<int> _getSummonCards(int summonType)
        {
            List<int> idList = new List<int>();
            Card[] cardOdds = Trunk.ConfigMgr.CardData.Card;
            int[] odds;
            switch (summonType)
            {
                case 1:
                    odds = commonQualityOdds;
                    break;
                case 2:
                    odds = highQualityOdds;
                    break;
                default:
                    odds = limitQualityOdds;
                    break;
            }

            List<int> qualitys = _getSummonQualitys(summonType);

            // Guarantee for high summons. When the updated TotalHightSummonCount is a multiple of
            // 10 and none of the three rolls is quality 3, the third roll is replaced by quality
            // 3. Example: rolls 1, 2, 4 on the 20th summon become 1, 2, 3. A roll of 4 does not
            // count toward the guarantee.
            if(summonType == 2)
            {
                if(Singleton<PlayerModel>.Ins.PlayerInfo.TotalHightSummonCount % 10 == 0)
                {
                    int highQualityIndex = qualitys.FindIndex(a => a == 3);
                    if (highQualityIndex < 0)
                    {
                        qualitys.RemoveAt(2);
                        qualitys.Add(3);
                    }

                }
            }

            for (int i = 0; i < qualitys.Count; i++)
            {
                int quality = qualitys[i];
                List<int> qualityCards = new List<int>();
                for (int j = 0; j < cardOdds.Length; j++)
                {
                    Card card = cardOdds[j];
                    if (card.Quality == quality)
                    {
                        qualityCards.Add(card.ID);
                    }
                }
                int randomIndex = UnityEngine.Random.Range(0, qualityCards.Count);
                int cardId = qualityCards[randomIndex];
                idList.Add(cardId);
            }

            return idList;
        }


        public void OnClickShopItem()
        {
        }


        /// <summary>
        /// Moves the high summon button under a guide container at sibling index 2, remembering its
        /// parent so StopHightSummonGuide can put it back. That is why this must run before the
        /// stop call.
        /// </summary>
        public void PlayHightSummonGuide(Transform cont)
        {
            hightSummonPar = hightSummonBtn.transform.parent;
            hightSummonBtn.transform.SetParent(cont);
            hightSummonBtn.transform.SetSiblingIndex(2);
        }

        /// <summary>
        /// Puts the button back under the parent remembered by PlayHightSummonGuide. Its sibling
        /// index within that parent is not restored.
        /// </summary>
        public void StopHightSummonGuide()
        {
            hightSummonBtn.transform.SetParent(hightSummonPar);
        }

        #region 装备
        /// <summary>
        /// Equipment box cooldown in seconds. It is compared against the difference between
        /// TimerUtil.GetNowSeconds and the stored buyTime.
        /// </summary>
        int equipBoxByCD = 300;

        /// <summary>
        /// True once EquipInfo.buyCount2 reaches 3. The watch method then hides the free button and
        /// shows the limit text.
        /// </summary>
        bool isMaxEquipCount = false;
        /// <summary>
        /// True while an equipment countdown is running. OnClickBuyEquip refuses to show the ad
        /// while it is set.
        /// </summary>
        bool isCding = false;
        /// <summary>
        /// Box tier from 1 to 3, set by _refreshBoxLevel from EquipInfo.buyCount. OnClickBuyEquip
        /// uses it to pick the quality weights.
        /// </summary>
        int _equipBoxLevel = 0;
        /// <summary>
        /// Handle of the equipment countdown loop, cleared before a new loop starts so only one
        /// runs at a time.
        /// </summary>
        int refreshEquipBoxWatchTimer;
        public Button GetEquipBtn;
        public Text TimerCounterTxt;

        public Image DescImg1;
        public Image DescImg2;

        public GameObject EquipBoxFreeBtn;
        public Text LeftDescTxt;



        /// <summary>
        /// Numerals indexed by the next tier. Tier 1 reads CnNum[1] and tier 2 reads CnNum[2];
        /// index 0 is never used here.
        /// </summary>
        public string[] CnNum = new string[] { "一", "二", "三", "四", "五", "六", "七", "八", "九" };

        /// <summary>
        /// Kinds among 1001 to 1004 whose lock has cleared, rebuilt as a new list on each
        /// _refreshItemList call.
        /// </summary>
        List<int> _unLockedItems = new List<int>();
        /// <summary>
        /// Kinds among 1001 and 1004 that are still locked. The equipment and skill boxes return
        /// early with their red points off while their id is in this list.
        /// </summary>
        List<int> _lockedItems = new List<int>();


        /// <summary>
        /// Entry transform per shop id, captured once from ItemCont's child order.
        /// </summary>
        Dictionary<int, Transform> itemMap = new Dictionary<int, Transform>();

        /// <summary>
        /// Works out the equipment box's cooldown and tier and passes them to the watch. Two
        /// counters are kept apart: buyCount2 caps claims at 3, and buyCount drives the tier. A
        /// buyTime of 0 or less means never claimed. Example: claimed 120 seconds ago gives 300 -
        /// 120 = 180 seconds left. Claimed 400 seconds ago gives -100, clamped to 0, so the box is
        /// ready.
        /// </summary>
        private void _refreshEquipBox()
        {
            if (_lockedItems.Contains(1001))
            {
                hallPanel.RefreshEquipRedPoint(false);
                return;
            }

            ShopItemInfo info = Singleton<ShopModel>.Ins.EquipInfo;

            isMaxEquipCount = info.buyCount2 >= 3;
            if (!isMaxEquipCount)
            {
                long ticks = 0;
                if (info.buyTime <= 0)
                {
                    ticks = equipBoxByCD;
                }
                else
                {
                    ticks = TimerUtil.GetNowSeconds() - info.buyTime;
                }

                ticks = equipBoxByCD - ticks;
                if (ticks < 0)
                {
                    ticks = 0;
                }
                _refreshBoxLevel(info.buyCount);
                _refreshEquipBoxWatch(ticks);
            }
            else
            {
                _refreshBoxLevel(info.buyCount);
                // Passing -1 tells the watch there is no countdown; its isMaxEquipCount branch
                // then shows the limit text.
                _refreshEquipBoxWatch(-1);
            }


        }

        /// <summary>
        /// Checks the claim cap, then the cooldown, then shows the ad. All reward and bookkeeping
        /// work happens in the ad callback.
        /// </summary>
        public void OnClickBuyEquip()
        {
            if (Singleton<ShopModel>.Ins.EquipInfo.buyCount2 < 3)
            {
                if (!isCding)
                {
                    Trunk.AdsMgr.ShowAd(() =>
                    {
                        // Quality weights by tier. Tier 1 uses 70, 30 over slots 1 and 2. Tier 2
                        // uses 0, 75, 25 and tier 3 uses 0, 30, 60, 10. The chosen slot plus one
                        // is the equipment quality.
                        int odd = MathUtil.GetOdds(_equipBoxLevel == 1 ? new int[] { 70, 30 } : (_equipBoxLevel == 2 ? new int[] { 0, 75, 25 } : new int[] { 0, 30, 60, 10 }));
                        int quality = odd + 1;
                        List<EquipItemInfo> equips = MathUtil.GetEquipItemInfoWithQuality(1, quality);
                        List<RewardInfo> res = new List<RewardInfo>();
                        for (int i = 0; i < equips.Count; i++)
                        {
                            RewardInfo info = new RewardInfo();
                            info.itemid = equips[i].ID;
                            info.quality = quality;
                            info.type = 2;
                            info.count = 1;
                            res.Add(info);

                        }
                        Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(res), false);
                        Singleton<HeroModel>.Ins.EquipGet(equips);
                        // The tier counter wraps after 18 claims. Example: buyCount 18 becomes 19
                        // and is reset to 0, which puts the box back at tier 1 on the next
                        // refresh.
                        int buyCount = Singleton<ShopModel>.Ins.EquipInfo.buyCount;
                        buyCount++;
                        if (buyCount > 18)
                        {
                            buyCount = 0;
                        }
                        Singleton<ShopModel>.Ins.EquipInfo.buyCount2 = Singleton<ShopModel>.Ins.EquipInfo.buyCount2 + 1;
                        Singleton<ShopModel>.Ins.EquipInfo.buyCount = buyCount;
                        Singleton<ShopModel>.Ins.EquipInfo.buyTime = TimerUtil.GetNowSeconds();
                        Singleton<ShopModel>.Ins.EquipInfo.itemId = 1001;
                        // The updated record is saved under shop id 1001 before the refresh starts
                        // the new 300-second countdown from the buyTime just stored.
                        Trunk.SaveMgr.SaveShopItemInfo(1001, Singleton<ShopModel>.Ins.EquipInfo);
                        _refreshEquipBox();
                    }, "EquipGift");
                }
                else
                {
                    Trunk.PanelMgr.Open<UITip>(new UITip.Param("领取冷却中..."), false);
                }
            }
            else
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("今日领取次数已达上限..."), false);
            }
        }

        /// <summary>
        /// Maps a claim count to a tier: 0 to 2 gives tier 1, 3 to 17 gives tier 2, and 18 or more
        /// gives tier 3. It then sets the two tier images and the progress text. Example: count 7
        /// is tier 2, and the text shows 4/15 toward tier 3. Tier 3 has no next tier, so the text
        /// is cleared.
        /// </summary>
        private void _refreshBoxLevel(int count)
        {
            _equipBoxLevel = count < 3 ? 1 : (count < 18 ? 2 : 3);
            DescImg1.sprite = ResLoad.GetSprite("CommonAtlas", string.Format("equipleve{0}", _equipBoxLevel));
            DescImg1.SetNativeSize();
            DescImg2.sprite = ResLoad.GetSprite("CommonAtlas", string.Format("equipdesc{0}", _equipBoxLevel));
            DescImg2.SetNativeSize();
            if (_equipBoxLevel < 3)
            {
                LeftDescTxt.text = $"开启<color=#00FF08>{(_equipBoxLevel == 1 ? count : (count - 3))}/{(_equipBoxLevel == 1 ? 3 : 15)}</color>后\n升级为{CnNum[_equipBoxLevel]}阶礼包";
            }
            else
            {
                LeftDescTxt.text = "";
            }
        }

        /// <summary>
        /// 时间的描述文案
        /// </summary>
        /// <param name="time">设置时间</param>
        private string _getEquipBoxDesc(long time)
        {
            // Hours are split off first so that m and s are the minutes and seconds within the
            // hour; only m and s are printed. Example: 185 gives m = 3 and s = 5.
            long h = time / 3600;
            long m = (time - h * 3600) / 60;
            long s = time - h * 3600 - m * 60;
            return $"{m}分{s}秒后可再次领取";
        }

        /// <summary>
        /// Starts or stops the equipment countdown and redraws the box state. A positive leftTime
        /// starts a loop that lowers the captured leftTime by one per tick and redraws the label.
        /// At zero, the loop calls back into this method with 0, which clears the loop and marks
        /// the box ready.
        /// </summary>
        private void _refreshEquipBoxWatch(long leftTime)
        {
            if (leftTime > 0)
            {
                isCding = true;
                TimerCounterTxt.text = _getEquipBoxDesc(leftTime);
                Trunk.TimerMgr.ClearTimer(refreshEquipBoxWatchTimer);
                refreshEquipBoxWatchTimer = Trunk.TimerMgr.DoLoop(1000, () =>
                {
                    leftTime--;
                    TimerCounterTxt.text = _getEquipBoxDesc(leftTime);
                    if (leftTime <= 0)
                    {
                        _refreshEquipBoxWatch(0);
                    }
                });
            }
            else
            {
                isCding = false;
                Trunk.TimerMgr.ClearTimer(refreshEquipBoxWatchTimer);
            }

            // The countdown label's parent is shown only while cooling, and the free button only
            // while not cooling. The max-count branch below then overrides both.
            TimerCounterTxt.transform.parent.gameObject.SetActive(isCding);
            EquipBoxFreeBtn.SetActive(!isCding);
            GetEquipBtn.GetComponent<UIShiny>().enabled = GetEquipBtn.interactable;
            if (isMaxEquipCount)
            {
                EquipBoxFreeBtn.gameObject.SetActive(false);
                TimerCounterTxt.text = "今日已达最大次数";
                TimerCounterTxt.transform.parent.gameObject.SetActive(true);
            }

            // Red point only when the box has claims left, is not cooling, and equipment is
            // unlocked.
            hallPanel.RefreshEquipRedPoint(!isMaxEquipCount && !isCding && !_lockedItems.Contains(1001));
        }
        #endregion


        #region 超武礼包
        /// <summary>
        /// Super weapon box cooldown in seconds, handled the same way as the equipment cooldown.
        /// </summary>
        int _superBoxCd = 300;

        public Button SuperBoxBtn;
        public GameObject SuperBoxFree;
        public Text SuperWatchTxt;
        bool _superBoxCding = false;

        int refreshSuperBoxWatchTimer;

        /// <summary>
        /// True once SuperBoxInfo.buyCount reaches 3. This box has no separate tier counter, so
        /// buyCount is also the cap.
        /// </summary>
        bool isMaxSuperBoxCount = false;

        /// <summary>
        /// 时间的描述文案
        /// </summary>
        /// <param name="time">设置时间</param>
        private string _getSuperBoxDesc(long time)
        {
            long h = time / 3600;
            long m = (time - h * 3600) / 60;
            long s = time - h * 3600 - m * 60;
            return $"{m}分{s}秒后可再次领取";
        }


        /// <summary>
        /// Computes seconds left on the super box cooldown from its stored buyTime; a buyTime of 0
        /// or less counts as ready. -1 signals the cap is reached.
        /// </summary>
        private void _refreshSuperBox()
        {
            ShopItemInfo info = Singleton<ShopModel>.Ins.SuperBoxInfo;

            isMaxSuperBoxCount = info.buyCount >= 3;
            if (!isMaxSuperBoxCount)
            {
                long ticks = 0;
                if (info.buyTime <= 0)
                {
                    ticks = _superBoxCd;
                }
                else
                {
                    ticks = TimerUtil.GetNowSeconds() - info.buyTime;
                }
                ticks = _superBoxCd - ticks;
                if (ticks < 0)
                {
                    ticks = 0;
                }
                _refreshSuperBoxWatch(ticks);
            }
            else
            {
                _refreshSuperBoxWatch(-1);
            }
        }

        /// <summary>
        /// Same countdown and state logic as the equipment watch, for the super box. Its red point
        /// does not depend on any lock.
        /// </summary>
        private void _refreshSuperBoxWatch(long leftTime)
        {
            if (leftTime > 0)
            {
                _superBoxCding = true;
                SuperWatchTxt.text = _getSuperBoxDesc(leftTime);
                Trunk.TimerMgr.ClearTimer(refreshSuperBoxWatchTimer);
                refreshSuperBoxWatchTimer = Trunk.TimerMgr.DoLoop(1000, () =>
                {
                    leftTime--;
                    SuperWatchTxt.text = _getSuperBoxDesc(leftTime);
                    if (leftTime <= 0)
                    {
                        _refreshSuperBoxWatch(0);
                    }
                });
            }
            else
            {
                _superBoxCding = false;
                Trunk.TimerMgr.ClearTimer(refreshSuperBoxWatchTimer);
            }

            SuperWatchTxt.transform.parent.gameObject.SetActive(_superBoxCding);
            SuperBoxFree.SetActive(!_superBoxCding);

            SuperBoxBtn.GetComponent<UIShiny>().enabled = SuperBoxBtn.interactable;
            if (isMaxSuperBoxCount)
            {
                SuperBoxFree.gameObject.SetActive(false);
                SuperWatchTxt.text = "今日已达最大次数";
                SuperWatchTxt.transform.parent.gameObject.SetActive(true);
            }

            hallPanel.RefreshSuperBoxRedPoint(!isMaxSuperBoxCount && !_superBoxCding);
        }

        /// <summary>
        /// Claims the super box after an ad and grants the lucky bag for the player's chapter.
        /// </summary>
        public void OnClickBuySuper()
        {
            if (Singleton<ShopModel>.Ins.SuperBoxInfo.buyCount < 3)
            {
                if (!_superBoxCding)
                {
                    Trunk.AdsMgr.ShowAd(() =>
                    {
                        // PassedChapter is offset by 1000 and capped at 7. Example: 1003 gives bag
                        // 3, and 1012 gives bag 7.
                        int currentChapter = Mathf.Min(7, Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter - 1000);
                        LuckyBag bag = Trunk.ConfigMgr.LuckyBagData.LuckyBagDic[currentChapter];
                        int[] ids = bag.RewardIds;
                        int[] counts = bag.RewardValues;
                        List<RewardInfo> res = new List<RewardInfo>();
                        // RewardIds and RewardValues are read in parallel, so each id takes the
                        // count at the same index.
                        for (int i = 0; i < ids.Length; i++)
                        {
                            RewardInfo info = new RewardInfo();
                            info.itemid = ids[i];
                            info.count = counts[i];
                            Item item = Trunk.ConfigMgr.ItemData.ItemDic[info.itemid];
                            info.quality = item.Item_Quality;
                            info.type = 1;
                            res.Add(info);
                        }
                        Singleton<ItemModel>.Ins.UpdateItem(ids, counts, false);
                        Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(res), false);
                        int buyCount = Singleton<ShopModel>.Ins.SuperBoxInfo.buyCount;
                        buyCount++;
                        Singleton<ShopModel>.Ins.SuperBoxInfo.buyCount = buyCount;
                        Singleton<ShopModel>.Ins.SuperBoxInfo.buyTime = TimerUtil.GetNowSeconds();
                        Singleton<ShopModel>.Ins.SuperBoxInfo.itemId = 1002;
                        // Saved under shop id 1002 with the new buyTime, then refreshed to start
                        // the next cooldown.
                        Trunk.SaveMgr.SaveShopItemInfo(1002, Singleton<ShopModel>.Ins.SuperBoxInfo);
                        _refreshSuperBox();
                    }, "SuperGift");
                }
                else
                {
                    Trunk.PanelMgr.Open<UITip>(new UITip.Param("领取冷却中..."), false);
                }
            }
            else
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("今日领取次数已达上限..."), false);
            }
        }

        #endregion

        #region 墙砖

        /// <summary>
        /// Brick box cooldown in seconds, checked the same way as the other boxes.
        /// </summary>
        int _brickBoxCd = 300;

        public Button BrickBoxBtn;
        public GameObject BrickBoxFree;
        public Text BrickWatchTxt;
        bool _brickBoxCding = false;

        int refreshBrickBoxWatchTimer;

        /// <summary>
        /// True once BrickBoxInfo.buyCount reaches 3.
        /// </summary>
        bool isMaxBrickBoxCount = false;


        /// <summary>
        /// 时间的描述文案
        /// </summary>
        /// <param name="time">设置时间</param>
        private string _getBrickBoxDesc(long time)
        {
            long h = time / 3600;
            long m = (time - h * 3600) / 60;
            long s = time - h * 3600 - m * 60;
            return $"{m}分{s}秒后可再次领取";
        }


        /// <summary>
        /// Seconds left on the brick cooldown, derived from buyTime and clamped at zero, or -1 once
        /// three claims are used.
        /// </summary>
        private void _refreshBrickBox()
        {
            ShopItemInfo info = Singleton<ShopModel>.Ins.BrickBoxInfo;

            isMaxBrickBoxCount = info.buyCount >= 3;
            if (!isMaxBrickBoxCount)
            {
                long ticks = 0;
                if (info.buyTime <= 0)
                {
                    ticks = _brickBoxCd;
                }
                else
                {
                    ticks = TimerUtil.GetNowSeconds() - info.buyTime;
                }
                ticks = _brickBoxCd - ticks;
                if (ticks < 0)
                {
                    ticks = 0;
                }
                _refreshBrickBoxWatch(ticks);
            }
            else
            {
                _refreshBrickBoxWatch(-1);
            }
        }

        /// <summary>
        /// Brick box countdown. It ticks down the captured leftTime, redraws, and calls itself with
        /// 0 when it runs out so the box flips to ready.
        /// </summary>
        private void _refreshBrickBoxWatch(long leftTime)
        {
            if (leftTime > 0)
            {
                _brickBoxCding = true;
                BrickWatchTxt.text = _getBrickBoxDesc(leftTime);
                Trunk.TimerMgr.ClearTimer(refreshBrickBoxWatchTimer);
                refreshBrickBoxWatchTimer = Trunk.TimerMgr.DoLoop(1000, () =>
                {
                    leftTime--;
                    BrickWatchTxt.text = _getBrickBoxDesc(leftTime);
                    if (leftTime <= 0)
                    {
                        _refreshBrickBoxWatch(0);
                    }
                });
            }
            else
            {
                _brickBoxCding = false;
                Trunk.TimerMgr.ClearTimer(refreshBrickBoxWatchTimer);
            }

            BrickWatchTxt.transform.parent.gameObject.SetActive(_brickBoxCding);
            BrickBoxFree.SetActive(!_brickBoxCding);
            BrickBoxBtn.GetComponent<UIShiny>().enabled = BrickBoxBtn.interactable;

            if (isMaxBrickBoxCount)
            {
                BrickBoxFree.gameObject.SetActive(false);
                BrickWatchTxt.text = "今日已达最大次数";
                BrickWatchTxt.transform.parent.gameObject.SetActive(true);
            }

            hallPanel.RefreshBrickBoxRedPoint(!isMaxBrickBoxCount && !_brickBoxCding);
        }

        /// <summary>
        /// Claims the brick box after an ad and grants brick item 10003.
        /// </summary>
        public void OnClickBuyBrick()
        {
            if (Singleton<ShopModel>.Ins.BrickBoxInfo.buyCount < 3)
            {
                if (!_brickBoxCding)
                {
                    Trunk.AdsMgr.ShowAd(() =>
                    {
                        List<RewardInfo> res = new List<RewardInfo>();
                        // The amount is a quarter more than the brick cost at the camp's current
                        // level, with a floor of 500. Example: cost 1000 gives 1250, and cost 300
                        // gives 375, which is raised to 500.
                        int brickValue = Mathf.FloorToInt(AttributeUtil.GetCampCostBrick(Singleton<CampModel>.Ins.CampInfo.Level) * 1.25f);
                        RewardInfo info = new RewardInfo();
                        info.itemid = 10003;
                        info.count = Mathf.Max(500, brickValue);
                        Item item = Trunk.ConfigMgr.ItemData.ItemDic[info.itemid];
                        info.quality = item.Item_Quality;
                        info.type = 1;
                        res.Add(info);
                        // The items are granted before the reward panel opens, and the record is
                        // then saved under shop id 1003.
                        Singleton<ItemModel>.Ins.UpdateItem(new int[] { 10003 }, new int[] { info.count }, false);
                        Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(res), false);
                        int buyCount = Singleton<ShopModel>.Ins.BrickBoxInfo.buyCount;
                        buyCount++;
                        Singleton<ShopModel>.Ins.BrickBoxInfo.buyCount = buyCount;
                        Singleton<ShopModel>.Ins.BrickBoxInfo.buyTime = TimerUtil.GetNowSeconds();
                        Singleton<ShopModel>.Ins.BrickBoxInfo.itemId = 1003;
                        Trunk.SaveMgr.SaveShopItemInfo(1003, Singleton<ShopModel>.Ins.BrickBoxInfo);
                        _refreshBrickBox();
                    }, "Brick");
                }
                else
                {
                    Trunk.PanelMgr.Open<UITip>(new UITip.Param("领取冷却中..."), false);
                }
            }
            else
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("今日领取次数已达上限..."), false);
            }
        }
        #endregion

        #region 技能

        /// <summary>
        /// Skill box cooldown in seconds.
        /// </summary>
        int _skillBoxCd = 300;

        /// <summary>
        /// Weights for the three skill pieces. Slot r maps to item 40001 + r and to camp skill ID r
        /// + 1.
        /// </summary>
        int[] _skillOdds = new int[] { 45, 35, 20 };

        bool isMaxSkillBoxCount = false;

        public Button SkillBoxBtn;
        public GameObject SkillBoxFree;
        public Text SkillWatchTxt;
        bool _skillBoxCding = false;

        int refreshSkillBoxWatchTimer;


        /// <summary>
        /// 时间的描述文案
        /// </summary>
        /// <param name="time">设置时间</param>
        private string _getSkillBoxDesc(long time)
        {
            long h = time / 3600;
            long m = (time - h * 3600) / 60;
            long s = time - h * 3600 - m * 60;
            return $"{m}分{s}秒后可再次领取";
        }


        /// <summary>
        /// Skips all work while the camp kind 1004 is locked, turning its red point off. Otherwise
        /// it works out the cooldown like the other boxes.
        /// </summary>
        private void _refreshSkillBox()
        {
            if (_lockedItems.Contains(1004))
            {
                hallPanel.RefreshSkillBoxRedPoint(false);
                return;
            }

            ShopItemInfo info = Singleton<ShopModel>.Ins.SkillBoxInfo;

            isMaxSkillBoxCount = info.buyCount >= 3;
            if (!isMaxSkillBoxCount)
            {
                long ticks = 0;
                if (info.buyTime <= 0)
                {
                    ticks = _skillBoxCd;
                }
                else
                {
                    ticks = TimerUtil.GetNowSeconds() - info.buyTime;
                }
                ticks = _skillBoxCd - ticks;
                if (ticks < 0)
                {
                    ticks = 0;
                }
                _refreshSkillBoxWatch(ticks);
            }
            else
            {
                _refreshSkillBoxWatch(-1);
            }

        }

        /// <summary>
        /// Skill box countdown, following the same start, tick and stop rules as the other watch
        /// methods.
        /// </summary>
        private void _refreshSkillBoxWatch(long leftTime)
        {
            if (leftTime > 0)
            {
                _skillBoxCding = true;
                SkillWatchTxt.text = _getSkillBoxDesc(leftTime);
                Trunk.TimerMgr.ClearTimer(refreshSkillBoxWatchTimer);
                refreshSkillBoxWatchTimer = Trunk.TimerMgr.DoLoop(1000, () =>
                {
                    leftTime--;
                    SkillWatchTxt.text = _getSkillBoxDesc(leftTime);
                    if (leftTime <= 0)
                    {
                        _refreshSkillBoxWatch(0);
                    }
                });
            }
            else
            {
                _skillBoxCding = false;
                Trunk.TimerMgr.ClearTimer(refreshSkillBoxWatchTimer);
            }

            SkillWatchTxt.transform.parent.gameObject.SetActive(_skillBoxCding);
            SkillBoxFree.SetActive(!_skillBoxCding);

            SkillBoxBtn.GetComponent<UIShiny>().enabled = SkillBoxBtn.interactable;

            if (isMaxSkillBoxCount)
            {
                SkillBoxFree.gameObject.SetActive(false);
                SkillWatchTxt.text = "今日已达最大次数";
                SkillWatchTxt.transform.parent.gameObject.SetActive(true);
            }

            hallPanel.RefreshSkillBoxRedPoint(!isMaxSkillBoxCount && !_skillBoxCding);
        }

        /// <summary>
        /// Claims the skill box after an ad. It draws three skill pieces, adds them to the camp
        /// skill data, saves, and starts the next cooldown.
        /// </summary>
        public void OnClickBuySkill()
        {
            if (Singleton<ShopModel>.Ins.SkillBoxInfo.buyCount < 3)
            {
                if (!_skillBoxCding)
                {
                    Trunk.AdsMgr.ShowAd(() =>
                    {
                        List<RewardInfo> res = new List<RewardInfo>();
                        List<int> randomItems = new List<int>();

                        for (int i = 0; i < 3; i++)
                        {
                            // Example: slot 2 gives item 40003 and adds a piece to the camp skill
                            // with ID 3. The lookup requires that skill ID to be present in
                            // campSkillInfos.
                            int randomRes = MathUtil.GetOdds(_skillOdds);
                            int itemID = randomRes + 40001;
                            RewardInfo info = new RewardInfo();
                            Item item = Trunk.ConfigMgr.ItemData.ItemDic[itemID];
                            info.itemid = itemID;
                            info.count = 1;
                            info.quality = item.Item_Quality;
                            info.type = 1;
                            res.Add(info);
                            Singleton<CampSkillModel>.Ins.campSkillInfos.Find(a => a.ID == randomRes + 1).PieceCount++;
                        }

                        // The camp skill list is saved once after all three pieces are added,
                        // before the shop record is saved under 1004.
                        Trunk.SaveMgr.SetCampSkillInfo(Singleton<CampSkillModel>.Ins.campSkillInfos);
                        Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(res), false);
                        int buyCount = Singleton<ShopModel>.Ins.SkillBoxInfo.buyCount;
                        buyCount++;
                        Singleton<ShopModel>.Ins.SkillBoxInfo.buyCount = buyCount;
                        Singleton<ShopModel>.Ins.SkillBoxInfo.buyTime = TimerUtil.GetNowSeconds();
                        Singleton<ShopModel>.Ins.SkillBoxInfo.itemId = 1004;
                        Trunk.SaveMgr.SaveShopItemInfo(1004, Singleton<ShopModel>.Ins.SkillBoxInfo);
                        _refreshSkillBox();
                    }, "SkillBox");
                }
                else
                {
                    Trunk.PanelMgr.Open<UITip>(new UITip.Param("领取冷却中..."), false);
                }
            }
            else
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("今日领取次数已达上限..."), false);
            }
        }
        #endregion

        #region 普招 召唤

        /// <summary>
        /// Cooldown and claim cap for the ad-based common summon, which is recorded under shop id
        /// 3001.
        /// </summary>
        int _commonSummonCd = 300;
        int _commonSummonMaxCount = 3;

        public Button commonSummonBtn;
        public Text commonSummonWatchTxt;
        public Text commonSummonLeftTxt;
        bool _commonSummonCding = false;

        int refreshcommonSummonWatchTimer;
        bool isMaxCommonCount = false;



        /// <summary>
        /// Ad-based common summon. Counting, task progress and saving the player happen before
        /// DrawCards; the 3001 record is bumped and saved after it.
        /// </summary>
        public void OnClickCommonSummon()
        {
            if (Singleton<ShopModel>.Ins.CommonInfo.buyCount < _commonSummonMaxCount)
            {
                if (!_commonSummonCding)
                {
                    Trunk.AdsMgr.ShowAd(() =>
                    {
                        Singleton<PlayerModel>.Ins.PlayerInfo.TotalSummonCount++;
                        Singleton<TaskModel>.Ins.UpdateTaskState();
                        Trunk.SaveMgr.SavePlayerInfo(Singleton<PlayerModel>.Ins.PlayerInfo);
                        var sortedDict = from pair in CommonSummonOddDic orderby pair.Value ascending select pair;
                        DrawCards(sortedDict, 3, 1);
                        Singleton<ShopModel>.Ins.CommonInfo.buyCount = Singleton<ShopModel>.Ins.CommonInfo.buyCount + 1;
                        Singleton<ShopModel>.Ins.CommonInfo.buyTime = TimerUtil.GetNowSeconds();
                        Singleton<ShopModel>.Ins.CommonInfo.itemId = 3001;
                        Trunk.SaveMgr.SaveShopItemInfo(3001, Singleton<ShopModel>.Ins.CommonInfo);
                        _refreshCommonSummonBox();
                    }, "Recruit");
                }
                else
                {
                    Trunk.PanelMgr.Open<UITip>(new UITip.Param("召唤冷却中..."), false);
                }
            }
            else
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("次数不足..."), false);
            }
        }

        /// <summary>
        /// 时间的描述文案
        /// </summary>
        /// <param name="time">设置时间</param>
        private string _getCommonSummonDesc(long time)
        {
            long h = time / 3600;
            long m = (time - h * 3600) / 60;
            long s = time - h * 3600 - m * 60;
            return $"{m}分{s}秒后可再次领取";
        }


        /// <summary>
        /// Works out the common summon cooldown from CommonInfo.buyTime, in the same way as the
        /// boxes. The init argument does not change the result.
        /// </summary>
        private void _refreshCommonSummonBox(bool init = false)
        {
            ShopItemInfo info = Singleton<ShopModel>.Ins.CommonInfo;

            isMaxCommonCount = info.buyCount >= _commonSummonMaxCount;
            if (!isMaxCommonCount)
            {
                long ticks = 0;
                if (info.buyTime <= 0)
                {
                    ticks = _commonSummonCd;
                }
                else
                {
                    ticks = TimerUtil.GetNowSeconds() - info.buyTime;
                }
                ticks = _commonSummonCd - ticks;
                if (ticks < 0)
                {
                    ticks = 0;
                }
                _refreshCommmonSummonWatch(ticks);
            }
            else
            {
                _refreshCommmonSummonWatch(-1);
            }
        }

        /// <summary>
        /// Common summon countdown. It writes into commonSummonLeftTxt rather than the watch label;
        /// _refreshCommonSummonState keeps the watch label hidden.
        /// </summary>
        private void _refreshCommmonSummonWatch(long leftTime)
        {
            if (leftTime > 0)
            {
                _commonSummonCding = true;
                commonSummonLeftTxt.text = _getCommonSummonDesc(leftTime);
                Trunk.TimerMgr.ClearTimer(refreshcommonSummonWatchTimer);
                refreshcommonSummonWatchTimer = Trunk.TimerMgr.DoLoop(1000, () =>
                {
                    leftTime--;
                    commonSummonLeftTxt.text = _getCommonSummonDesc(leftTime);
                    if (leftTime <= 0)
                    {
                        _refreshCommmonSummonWatch(0);
                    }
                });
            }
            else
            {
                _commonSummonCding = false;
                Trunk.TimerMgr.ClearTimer(refreshcommonSummonWatchTimer);
            }

            _refreshCommonSummonState();
        }

        /// <summary>
        /// While not cooling, the left label shows remaining uses. Example: buyCount 1 gives
        /// "剩余2/3". While cooling, the countdown text already written there is kept.
        /// </summary>
        private void _refreshCommonSummonState()
        {
            bool showFree = Singleton<ShopModel>.Ins.CommonInfo.buyCount < _commonSummonMaxCount;

            commonSummonWatchTxt.gameObject.SetActive(false);
            commonSummonBtn.GetComponent<UIShiny>().enabled = showFree;
            if (!_commonSummonCding)
            {
                commonSummonLeftTxt.text = string.Format("剩余{0}/{1}", _commonSummonMaxCount - Singleton<ShopModel>.Ins.CommonInfo.buyCount, _commonSummonMaxCount);
            }

            // Red point only with uses left and no cooldown running.
            hallPanel.RefreshNormalRedPoint(Singleton<ShopModel>.Ins.CommonInfo.buyCount < _commonSummonMaxCount && !_commonSummonCding);
        }
        #endregion

        #region 限定 召唤

        /// <summary>
        /// Cooldown and claim cap for the ad-based limited summon, which is recorded under shop id
        /// 3003.
        /// </summary>
        int _limitSummonCd = 300;
        int _limitSummonMaxCount = 3;

        public Button limitSummonBtn;
        public Text limitSummonWatchTxt;
        public Text limitSummonLeftTxt;
        bool _limitSummonCding = false;

        int refreshlimitSummonWatchTimer;

        bool isMaxLimitCount = false;


        /// <summary>
        /// Ad-based limited summon. It draws with type 3, so the limited quality weights apply, and
        /// saves the player after the draw.
        /// </summary>
        public void OnClickLimitSummon()
        {
            if (Singleton<ShopModel>.Ins.LimitInfo.buyCount < _limitSummonMaxCount)
            {
                if (!_limitSummonCding)
                {
                    Trunk.AdsMgr.ShowAd(() =>
                    {
                        Singleton<PlayerModel>.Ins.PlayerInfo.TotalSummonCount++;
                        Singleton<TaskModel>.Ins.UpdateTaskState();

                        var sortedDict = from pair in LimitSummonOddDic orderby pair.Value ascending select pair;
                        DrawCards(sortedDict, 3, 3);
                        Trunk.SaveMgr.SavePlayerInfo(Singleton<PlayerModel>.Ins.PlayerInfo);
                        Singleton<ShopModel>.Ins.LimitInfo.buyCount = Singleton<ShopModel>.Ins.LimitInfo.buyCount + 1;
                        Singleton<ShopModel>.Ins.LimitInfo.buyTime = TimerUtil.GetNowSeconds();
                        Singleton<ShopModel>.Ins.LimitInfo.itemId = 3003;
                        Trunk.SaveMgr.SaveShopItemInfo(3003, Singleton<ShopModel>.Ins.LimitInfo);
                        _refreshlimitSummonBox();
                    }, "LimitRecruit");
                }
                else
                {
                    Trunk.PanelMgr.Open<UITip>(new UITip.Param("召唤冷却中..."), false);
                }
            }
            else
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("次数不足..."), false);
            }
        }

        /// <summary>
        /// 时间的描述文案
        /// </summary>
        /// <param name="time">设置时间</param>
        private string _getlimitSummonDesc(long time)
        {
            long h = time / 3600;
            long m = (time - h * 3600) / 60;
            long s = time - h * 3600 - m * 60;
            return $"{m}分{s}秒后可再次领取";
        }


        /// <summary>
        /// Cooldown for the limited summon, computed from LimitInfo in the same way as the common
        /// one.
        /// </summary>
        private void _refreshlimitSummonBox(bool init = false)
        {
            ShopItemInfo info = Singleton<ShopModel>.Ins.LimitInfo;

            isMaxLimitCount = info.buyCount >= _limitSummonMaxCount;
            if (!isMaxLimitCount)
            {
                long ticks = 0;
                if (info.buyTime <= 0)
                {
                    ticks = _limitSummonCd;
                }
                else
                {
                    ticks = TimerUtil.GetNowSeconds() - info.buyTime;
                }
                ticks = _limitSummonCd - ticks;
                if (ticks < 0)
                {
                    ticks = 0;
                }
                _refreshLimitSummonWatch(ticks);
            }
            else
            {
                _refreshLimitSummonWatch(-1);
            }
        }

        /// <summary>
        /// Limited summon countdown, written into limitSummonLeftTxt and followed by a state
        /// refresh on every call.
        /// </summary>
        private void _refreshLimitSummonWatch(long leftTime)
        {
            if (leftTime > 0)
            {
                _limitSummonCding = true;
                limitSummonLeftTxt.text = _getlimitSummonDesc(leftTime);
                Trunk.TimerMgr.ClearTimer(refreshlimitSummonWatchTimer);
                refreshlimitSummonWatchTimer = Trunk.TimerMgr.DoLoop(1000, () =>
                {
                    leftTime--;
                    limitSummonLeftTxt.text = _getlimitSummonDesc(leftTime);
                    if (leftTime <= 0)
                    {
                        _refreshLimitSummonWatch(0);
                    }
                });
            }
            else
            {
                _limitSummonCding = false;
                Trunk.TimerMgr.ClearTimer(refreshlimitSummonWatchTimer);
            }

            _refreshlimitSummonState();
        }

        /// <summary>
        /// Shows remaining limited uses when not cooling, and sets the limited red point.
        /// </summary>
        private void _refreshlimitSummonState()
        {
            bool showFree = Singleton<ShopModel>.Ins.LimitInfo.buyCount < _limitSummonMaxCount;

            limitSummonBtn.GetComponent<UIShiny>().enabled = showFree;
            if (!_limitSummonCding)
            {
                limitSummonLeftTxt.text = string.Format("剩余{0}/{1}", _limitSummonMaxCount - Singleton<ShopModel>.Ins.LimitInfo.buyCount, _limitSummonMaxCount);
            }

            hallPanel.RefreshLimitRedPoint(Singleton<ShopModel>.Ins.LimitInfo.buyCount < _limitSummonMaxCount && !_limitSummonCding);
        }

        #endregion

        #region 免广告加币
        /// <summary>
        /// Cooldown in seconds for the free coin reward, which is recorded under shop id 3004.
        /// </summary>
        int _AddCoinCd = 300;

        public Button AddCoinBtn;
        public GameObject AddCoinFree;
        public Text CoinWatchTxt;
        public Text CoinCountTxt;
        public Text CoinRewardTxt;
        bool _AddCoinCding = false;

        int refreshAddCoinWatchTimer;

        bool isMaxAddCoinCount = false;


        /// <summary>
        /// 时间的描述文案
        /// </summary>
        /// <param name="time">设置时间</param>
        private string _getAddCoinDesc(long time)
        {
            long h = time / 3600;
            long m = (time - h * 3600) / 60;
            long s = time - h * 3600 - m * 60;
            return $"{m}分{s}秒后可再次领取";
        }

        /// <summary>
        /// Seconds left on the coin cooldown, or -1 once CoinInfo.buyCount reaches 3.
        /// </summary>
        private void _refreshAddCoin()
        {
            ShopItemInfo info = Singleton<ShopModel>.Ins.CoinInfo;

            isMaxAddCoinCount = info.buyCount >= 3;
            if (!isMaxAddCoinCount)
            {
                long ticks = 0;
                if (info.buyTime <= 0)
                {
                    ticks = _AddCoinCd;
                }
                else
                {
                    ticks = TimerUtil.GetNowSeconds() - info.buyTime;
                }
                ticks = _AddCoinCd - ticks;
                if (ticks < 0)
                {
                    ticks = 0;
                }
                _refreshAddCoinWatch(ticks);
            }
            else
            {
                _refreshAddCoinWatch(-1);
            }
        }

        /// <summary>
        /// Coin countdown. Once three claims are used it also hides the claim button and shows the
        /// come-back text, and it shows the amount from _refreshGetCoin.
        /// </summary>
        private void _refreshAddCoinWatch(long leftTime)
        {
            if (leftTime > 0)
            {
                _AddCoinCding = true;
                CoinWatchTxt.text = _getAddCoinDesc(leftTime);
                Trunk.TimerMgr.ClearTimer(refreshAddCoinWatchTimer);
                refreshAddCoinWatchTimer = Trunk.TimerMgr.DoLoop(1000, () =>
                {
                    leftTime--;
                    CoinWatchTxt.text = _getAddCoinDesc(leftTime);
                    if (leftTime <= 0)
                    {
                        _refreshAddCoinWatch(0);
                    }
                });
            }
            else
            {
                _AddCoinCding = false;
                Trunk.TimerMgr.ClearTimer(refreshAddCoinWatchTimer);
            }

            CoinWatchTxt.transform.parent.gameObject.SetActive(_AddCoinCding);
            AddCoinFree.SetActive(!_AddCoinCding);

            AddCoinBtn.GetComponent<UIShiny>().enabled = AddCoinBtn.interactable;
            // Example: buyCount 1 shows 2 of 3 free uses left.
            CoinCountTxt.text = isMaxAddCoinCount ? "请明日再来!" : string.Format("免费次数:{0}/3", 3 - Singleton<ShopModel>.Ins.CoinInfo.buyCount);
            CoinRewardTxt.text = "+" + _refreshGetCoin();
            AddCoinBtn.gameObject.SetActive(!isMaxAddCoinCount);
            hallPanel.RefreshCoinRedPoint(!isMaxAddCoinCount && !_AddCoinCding);
        }

        /// <summary>
        /// The handler itself checks only the cooldown; the cap is enforced by hiding AddCoinBtn at
        /// three claims. The reward and bookkeeping run only when config entry 2001 exists, but the
        /// view is refreshed either way.
        /// </summary>
        public void OnClickCoinAdd()
        {
            if (!_AddCoinCding)
            {
                Trunk.AdsMgr.ShowAd(() =>
                {
                    if (Trunk.ConfigMgr.ShopItemData.ShopItemDic.TryGetValue(2001, out ShopItem item))
                    {
                        Singleton<ItemModel>.Ins.UpdateItem(new int[] { 10001 }, new int[] { _refreshGetCoin() }, true);
                        Singleton<ShopModel>.Ins.CoinInfo.buyCount = Singleton<ShopModel>.Ins.CoinInfo.buyCount + 1;
                        Singleton<ShopModel>.Ins.CoinInfo.buyTime = TimerUtil.GetNowSeconds();
                        Singleton<ShopModel>.Ins.CoinInfo.itemId = 3004;
                        Trunk.SaveMgr.SaveShopItemInfo(3004, Singleton<ShopModel>.Ins.CoinInfo);
                    }
                    _refreshAddCoin();
                }, "Gold");
            }
            else
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("领取冷却中..."), false);
            }
        }

        /// <summary>
        /// Coin reward is six times the first reward number of the chapter at PassedChapter - 1000,
        /// with a floor of 1000. Example: 250 gives 1500, and 100 gives 600, which is raised to
        /// 1000.
        /// </summary>
        private int _refreshGetCoin()
        {
            int coin = Trunk.ConfigMgr.GetChapterReward(Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter - 1000).rewardNum[0] * 6;
            coin = Mathf.Max(1000, coin);
            return coin;
        }

        #endregion

        #region 免广告加钞票
        /// <summary>
        /// Cooldown in seconds for the free money reward, which is recorded under shop id 3005.
        /// </summary>
        int _AddMoneyCd = 300;

        public Button AddMoneyBtn;
        public GameObject AddMoneyFree;
        public Text MoneyWatchTxt;
        public Text MoneyCountTxt;
        public Text MoneyRewardTxt;
        bool _AddMoneyCding = false;

        int refreshAddMoneyWatchTimer;

        bool isMaxAddMoneyCount = false;




        /// <summary>
        /// 时间的描述文案
        /// </summary>
        /// <param name="time">设置时间</param>
        private string _getAddMoneyDesc(long time)
        {
            long h = time / 3600;
            long m = (time - h * 3600) / 60;
            long s = time - h * 3600 - m * 60;
            return $"{m}分{s}秒后可再次领取";
        }

        /// <summary>
        /// Seconds left on the money cooldown, or -1 once MoneyInfo.buyCount reaches 3.
        /// </summary>
        private void _refreshAddMoney()
        {
            ShopItemInfo info = Singleton<ShopModel>.Ins.MoneyInfo;

            isMaxAddMoneyCount = info.buyCount >= 3;
            if (!isMaxAddMoneyCount)
            {
                long ticks = 0;
                if (info.buyTime <= 0)
                {
                    ticks = _AddMoneyCd;
                }
                else
                {
                    ticks = TimerUtil.GetNowSeconds() - info.buyTime;
                }
                ticks = _AddMoneyCd - ticks;
                if (ticks < 0)
                {
                    ticks = 0;
                }
                _refreshAddMoneyWatch(ticks);
            }
            else
            {
                _refreshAddMoneyWatch(-1);
            }
        }

        /// <summary>
        /// Money countdown. It mirrors the coin watch but always shows a fixed reward of 500.
        /// </summary>
        private void _refreshAddMoneyWatch(long leftTime)
        {
            if (leftTime > 0)
            {
                _AddMoneyCding = true;
                MoneyWatchTxt.text = _getAddMoneyDesc(leftTime);
                Trunk.TimerMgr.ClearTimer(refreshAddMoneyWatchTimer);
                refreshAddMoneyWatchTimer = Trunk.TimerMgr.DoLoop(1000, () =>
                {
                    leftTime--;
                    MoneyWatchTxt.text = _getAddMoneyDesc(leftTime);
                    if (leftTime <= 0)
                    {
                        _refreshAddMoneyWatch(0);
                    }
                });
            }
            else
            {
                _AddMoneyCding = false;
                Trunk.TimerMgr.ClearTimer(refreshAddMoneyWatchTimer);
            }

            MoneyWatchTxt.transform.parent.gameObject.SetActive(_AddMoneyCding);
            AddMoneyFree.SetActive(!_AddMoneyCding);


            AddMoneyBtn.GetComponent<UIShiny>().enabled = AddMoneyBtn.interactable;
            MoneyCountTxt.text = isMaxAddMoneyCount ? "请明日再来!" : string.Format("免费次数:{0}/3", 3 - Singleton<ShopModel>.Ins.MoneyInfo.buyCount);
            MoneyRewardTxt.text = "+" + 500;
            AddMoneyBtn.gameObject.SetActive(!isMaxAddMoneyCount);
            hallPanel.RefreshMoneyRedPoint(!isMaxAddMoneyCount && !_AddMoneyCding);
        }



        /// <summary>
        /// Grants 500 of item 10002 after an ad, but only when config entry 2002 exists. The record
        /// is saved before the item is added, and the view is refreshed in both cases.
        /// </summary>
        public void OnClickMoneyAdd()
        {
            if (!_AddMoneyCding)
            {
                Trunk.AdsMgr.ShowAd(() =>
                {
                    if (Trunk.ConfigMgr.ShopItemData.ShopItemDic.TryGetValue(2002, out ShopItem item))
                    {
                        Singleton<ShopModel>.Ins.MoneyInfo.buyCount = Singleton<ShopModel>.Ins.MoneyInfo.buyCount + 1;
                        Singleton<ShopModel>.Ins.MoneyInfo.buyTime = TimerUtil.GetNowSeconds();
                        Singleton<ShopModel>.Ins.MoneyInfo.itemId = 3005;
                        Trunk.SaveMgr.SaveShopItemInfo(3005, Singleton<ShopModel>.Ins.MoneyInfo);
                        Singleton<ItemModel>.Ins.UpdateItem(new int[] { 10002 }, new int[] { 500 }, true);
                    }
                    _refreshAddMoney();
                }, "Bill");
            }
            else
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("领取冷却中..."), false);
            }
        }
        #endregion

        public void OnClickOutCount()
        {
            Trunk.PanelMgr.Open<UITip>(new UITip.Param("次数不足..."), false);
        }

        /// <summary>
        /// Clears all eight countdown loops. Each loop closure refers to this view's labels, so
        /// without this they would keep firing after the tab is torn down.
        /// </summary>
        public void Destroy()
        {
            Trunk.TimerMgr.ClearTimer(refreshEquipBoxWatchTimer);
            Trunk.TimerMgr.ClearTimer(refreshSuperBoxWatchTimer);
            Trunk.TimerMgr.ClearTimer(refreshBrickBoxWatchTimer);
            Trunk.TimerMgr.ClearTimer(refreshSkillBoxWatchTimer);
            Trunk.TimerMgr.ClearTimer(refreshcommonSummonWatchTimer);
            Trunk.TimerMgr.ClearTimer(refreshlimitSummonWatchTimer);
            Trunk.TimerMgr.ClearTimer(refreshAddCoinWatchTimer);
            Trunk.TimerMgr.ClearTimer(refreshAddMoneyWatchTimer);
        }
    }
}
