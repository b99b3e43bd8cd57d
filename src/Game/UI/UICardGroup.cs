/*
 * Shows the card collection tab as a grid of card items plus a row of fight slots. On Enter it
 * builds one CardItem per card config entry with a nonzero State, reusing them on later entries.
 * It splits the items into owned and unowned lists, sorts them and reorders their transforms so
 * owned cards come first, then fills the fight slots from HoldCardModel.FightCards. Picking a card
 * swaps the list view for a chosen-card view, and clicking a slot then assigns that card to the
 * slot. The level-up listener added in Enter is removed in Exit.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using static Game.Trunk;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UICardGroup : UIHallTab
    {
        public Transform Content;
        public List<CardItem> CardItems;
        public ESortType SortType;
        public Text CardCollectTxt;
        public FightCardContent[] FightCardContents;
        public Image SortTypeImg;

        private Transform cardCont, cardPare;
        /// <summary>
        /// Incremented by OnClickSort and reduced modulo 3 in RefreshSort, then cast straight to
        /// ESortType, so only the enum's first three values are reachable; for example 2, after a
        /// click, becomes 3 and then 0.
        /// </summary>
        private int SortCounter;
        public GameObject CardListCont;
        public GameObject CardChosedCont;
        public CardItem CardItem;

        /// <summary>
        /// Both lists are cleared and refilled from each item's IsGet on every RefreshCard; they
        /// drive display order and the collection count.
        /// </summary>
        private List<CardItem> GetCardList = new List<CardItem>();
        private List<CardItem> UnGetCardList = new List<CardItem>();
        /// <summary>
        /// Non-null only while the chosen-card view is open; OnClickToFight uses it to decide
        /// between assigning a card and showing slot info.
        /// </summary>
        private CardItem CurChosedCard;

        public override void Enter()
        {
            base.Enter();

            EventMgr.AddListener(ClientEventCode.CardLvUp, OnCardLvUp);

            Game.Util.ResLoad.PutAtlas("UISoliderAtlas");
            UIGroupBack.sprite = Game.Util.ResLoad.GetSprite("UISoliderAtlas", "角色UI背景");
            // Order matters: RefreshSort reaches RefreshCard, which iterates CardItems, so the
            // items must exist first; RefreshCollectInfo reads the lists that RefreshCard fills,
            // so it must come after.
            CreateCardList();
            RefreshSort();
            RefreshCollectInfo();
            CreateFightCard();

        }
        public void PlayCardGuide(Transform cont)
        {
            // The item with CardId 2 must be in CardItems. Its first child is lifted into cont,
            // and the world position is saved and restored so it stays on screen where it was.
            cardCont = CardItems.Find(a => a.CardId == 2).transform.GetChild(0);
            var curPos = cardCont.position;
            cardPare = cardCont.transform.parent;
            cardCont.transform.SetParent(cont);
            cardCont.position = curPos;
            cardCont.SetSiblingIndex(2);

        }
        public void StopCardGuide()
        {
            // Must follow PlayCardGuide, which stores the original parent in cardPare.
            cardCont.transform.SetParent(cardPare);
        }
        private void RefreshSort()
        {
            // Keeps the counter within 0..2 before the cast so it cycles through the three modes.
            SortCounter %= 3;
            SortType = (ESortType)SortCounter;
            if (SortType == ESortType.Quality)
            {
                SortTypeImg.sprite = Game.Util.ResLoad.GetSprite("UISoliderAtlas", "pinzhipaixu");
            }
            else if (SortType == ESortType.level)
            {
                SortTypeImg.sprite = Game.Util.ResLoad.GetSprite("UISoliderAtlas", "dengjiapaixu");
            }
            else
            {
                SortTypeImg.sprite = Game.Util.ResLoad.GetSprite("UISoliderAtlas", "zhanlipaixu");
            }
            // A mode change also re-reads each item's state through RefreshCard instead of only
            // reordering.
            RefreshCard();
        }
        public void OnClickSort()
        {
            SortCounter++;
            RefreshSort();
        }
        public override void Exit()
        {
            Game.Util.ResLoad.ClearAtlas("UISoliderAtlas");

            EventMgr.RemoveListener(ClientEventCode.CardLvUp);//移除角色升级

            base.Exit();
        }
        void OnCardLvUp(object[] objs)
        {
            // The id is parsed from the argument's string form, so either a boxed int or a numeric
            // string works; only owned items are searched.
            int cardid = int.Parse(objs[0].ToString());

            CardItem cardItem = GetCardList.Find(a => a.CardInfo.Id == cardid);
            if (cardItem != null)
            {
                cardItem.Refresh();
            }

            EventMgr.EventTrigger(ClientEventCode.UpdataFightValue);//更新战斗力
        }
        private void CreateFightCard()
        {
            List<CardInfo> cardInfos = Singleton<HoldCardModel>.Ins.FightCards;
            for (int i = 0; i < FightCardContents.Length; i++)
            {
                FightCardContent content = FightCardContents[i];
                int potIndex = content.PotIndex;
                // Find yields null for a pot no fight card occupies, and the slot is refreshed
                // with null.
                CardInfo info = cardInfos.Find(a => a.CardPot == potIndex);
                content.Refresh(info);
            }
        }
        private void CreateCardList()
        {
            // Items are created only when the list is empty, so later entries reuse them; an
            // inspector-filled list skips creation entirely.
            if (CardItems == null || CardItems.Count <= 0)
            {
                Card[] cards = Trunk.ConfigMgr.CardData.Card;
                CardItems = new List<CardItem>();
                GameObject cardItem = ResCache.Get<GameObject>("CardItem");
                for (int i = 0; i < cards.Length; i++)
                {
                    // Entries with State 0 get no item, so they are absent from the grid and from
                    // the collection count.
                    if (cards[i].State == 0)
                    {
                        continue;
                    }
                    
                    CardItem item = GameObject.Instantiate(cardItem, Content).GetComponent<CardItem>();
                    item.Init(cards[i].ID, this);
                    CardItems.Add(item);
                    item.gameObject.SetActive(true);
                }
            }
        }
        private void RefreshCollectInfo()
        {

            // Shows owned over total, for example 5 owned and 7 unowned gives "5/12".
            CardCollectTxt.text = $"{GetCardList.Count}/{GetCardList.Count + UnGetCardList.Count}";
        }
        private void RefreshCard()
        {
            GetCardList.Clear();
            UnGetCardList.Clear();
            for (int i = 0; i < CardItems.Count; i++)
            {
                CardItem item = CardItems[i];
                item.Refresh();
                if (item.IsGet)
                    GetCardList.Add(item);
                else
                    UnGetCardList.Add(item);
            }

            RefreshSortCard();
        }

        public void RefreshGetCard()
        {
            for (int i = 0; i < GetCardList.Count; i++)
            {
                GetCardList[i].RefreshFight();
            }
        }
        private void RefreshSortCard()
        {
            SortCard();
            if (UnGetCardList.Count > 0)
            {
                // Each SetAsFirstSibling moves the item to the front, so walking backwards keeps
                // the list's order. Unowned items are moved first and owned items second, so owned
                // items end up ahead: with owned [A,B] and unowned [C,D] the result is A,B,C,D.
                for (int i = UnGetCardList.Count - 1; i >= 0; i--)
                {
                    UnGetCardList[i].transform.SetAsFirstSibling();
                }
            }
            
            if (GetCardList.Count > 0)
            {
                for (int i = GetCardList.Count - 1; i >= 0; i--)
                {
                    GetCardList[i].transform.SetAsFirstSibling();
                }
            }
        }

        /// <summary>
        /// Owned items are sorted by the current mode. Unowned items always use the quality
        /// comparer unnegated, which gives ascending quality.
        /// </summary>
        private void SortCard()
        {
            if (SortType == ESortType.Quality)
            {
                if (GetCardList.Count > 0)
                    GetCardList.Sort(delegate (CardItem a, CardItem b)
                    {
                        return -CompareToCard_ByQuality(a, b);
                    });
            }
            else if (SortType == ESortType.level)
            {
                if (GetCardList.Count > 0)
                    GetCardList.Sort(delegate (CardItem a, CardItem b)
                    {
                        return CompareToCard_ByLevel(a, b);
                    });
            }
            else if (SortType == ESortType.FightValue)
            {
                if (GetCardList.Count > 0)
                    GetCardList.Sort(delegate (CardItem a, CardItem b)
                    {
                        return CompareToCard_ByFight(a, b);
                    });
            }
            if (UnGetCardList.Count > 0)
                UnGetCardList.Sort(delegate (CardItem a, CardItem b)
                {
                    return CompareToCard_ByQuality(a, b);
                });
        }
        /// <summary>
        /// Returns 1 when a has the higher Quality, for example 3 against 2. On equal Quality it
        /// orders by CardId descending when either CardInfo is null, and by Lv descending
        /// otherwise. The Quality mode negates the result, giving descending quality with lower
        /// levels first on ties.
        /// </summary>
        private int CompareToCard_ByQuality(CardItem itema, CardItem itemb)
        {
            if (itema.CardValue.card.Quality > itemb.CardValue.card.Quality)
            {
                return 1;
            }
            else if (itema.CardValue.card.Quality == itemb.CardValue.card.Quality)
            {
                if (itema.CardInfo == null || itemb.CardInfo == null)
                {
                    return -itema.CardId.CompareTo(itemb.CardId);
                }
                return -itema.CardInfo.Lv.CompareTo(itemb.CardInfo.Lv);
            }
            else
                return -1;
        }
        /// <summary>
        /// Higher Lv sorts first, with higher Quality breaking ties. It reads CardInfo.Lv without a
        /// null check and is applied only to GetCardList.
        /// </summary>
        private int CompareToCard_ByLevel(CardItem itema, CardItem itemb)
        {
            if (itema.CardInfo.Lv > itemb.CardInfo.Lv)
            {
                return -1;
            }
            else if (itema.CardInfo.Lv == itemb.CardInfo.Lv)
            {
                return -itema.CardValue.card.Quality.CompareTo(itemb.CardValue.card.Quality);
            }
            else
                return 1;
        }
        /// <summary>
        /// Higher FightValue sorts first, with higher Quality breaking ties.
        /// </summary>
        private int CompareToCard_ByFight(CardItem itema, CardItem itemb)
        {
            if (itema.CardValue.FightValue > itemb.CardValue.FightValue)
            {
                return -1;
            }
            else if (itema.CardValue.FightValue == itemb.CardValue.FightValue)
            {
                return -itema.CardValue.card.Quality.CompareTo(itemb.CardValue.card.Quality);
            }
            else
                return 1;
        }

        public void OnCardChosed(CardItem cardItem)
        {
            CardListCont.SetActive(false);
            CardChosedCont.SetActive(true);
            CurChosedCard = cardItem;
            // The single CardItem field, not an entry of CardItems, is the detail view that shows
            // the chosen card.
            CardItem.RefreshChosed(CurChosedCard);
        }
        public void OnChosedClose(bool refresh)
        {
            CardListCont.SetActive(true);
            CardChosedCont.SetActive(false);
            CurChosedCard = null;

            // Passing true rebuilds the owned and unowned split and the order, for example after a
            // slot assignment.
            if (refresh)
            {
                RefreshCard();
            }
        }
        public void SetCardFight(int cardId, int potIndex)
        {
            CardItem cardItem = CardItems.Find(a => a.CardId == cardId);
            // potIndex is an index into FightCardContents, while the model receives that slot's
            // own PotIndex. cardId must match an item in CardItems.
            FightCardContent content = FightCardContents[potIndex];

            Singleton<HoldCardModel>.Ins.CardToFight(cardItem.CardInfo, content.PotIndex);
            content.Refresh(cardItem.CardInfo);
            RefreshCard();
        }
        public void OnClickToFight(FightCardContent content)
        {
            // With a chosen card, the card goes into the slot whether or not it is occupied, then
            // the chosen view closes with a refresh. Without one, an occupied slot opens the card
            // info panel and an empty slot does nothing.
            if (CurChosedCard != null)
            {
                if (content.Info != null)
                {
                    Singleton<HoldCardModel>.Ins.CardToFight(CurChosedCard.CardInfo, content.PotIndex);
                    content.Refresh(CurChosedCard.CardInfo);
                }
                else
                {
                    Singleton<HoldCardModel>.Ins.CardToFight(CurChosedCard.CardInfo, content.PotIndex);
                    content.Refresh(CurChosedCard.CardInfo);
                }
                OnChosedClose(true);
            }
            else
            {
                if (content.Info != null)
                {
                    Trunk.PanelMgr.Open<UISoliderCardInfo>(new UICardInfoUIParam(content.Info.Id, () => { }), false);
                }
            }
        }
    }
}
