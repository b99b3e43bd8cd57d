/*
 * Shows one card slot in a card collection grid. Init stores the card id and the owning
 * UICardGroup. Refresh then looks the card up in HoldCardModel and switches between two layouts:
 * the held layout (quality frame, level, piece progress, fight value, shiny effect) and the
 * not-held layout. Clicking opens the card info panel, whose confirm callback reports this item
 * back to the group. RefreshChosed repaints this slot with another item's card data without
 * changing its own id or held state.
 */
using Game.Util;
using Coffee.UIEffects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Game.Trunk;
using DG.Tweening;

namespace Game.UI
{
    public class CardItem : MonoBehaviour
    {
        public GameObject GetState;
        public GameObject UnGetState;
        public GameObject HasChosedTag;
        public GameObject CanLevelUp;
        public Image CardQuality;
        public Image CardQualityLv;
        public Image CardRole;
        public Text CardPieceCount;
        public Text FightTxt;
        public Text LevelTxt;
        public Image CollectPro;
        public Image SourceImg;
        public Image GetSource;

        /// <summary>
        /// Set only by Init. OnClickCard reads it, so Init must run before the card can be clicked.
        /// </summary>
        private UICardGroup CardGroup;
        public int CardId;
        public bool IsGet { get; private set; }
        public bool IsChosed { get; private set; }
        public CardInfo CardInfo { get; private set; }
        public CardValue CardValue { get; private set; }
        public Image zhiyeIcon;
        public Image typeIcon;

        public void Init(int cardId, UICardGroup group)
        {
            CardId = cardId;
            CardGroup = group;
        }

        public void Refresh()
        {
            CardInfo = Singleton<HoldCardModel>.Ins.GetHoldCard(CardId);
            // A card that is not held passes level -1, so DataUtil still returns the card data
            // used for the frame and portrait below.
            CardValue = DataUtil.GetCardValue(CardId, CardInfo != null ? CardInfo.Lv : -1);

            CardQuality.sprite = ResLoad.GetSprite("CommonAtlas", string.Format("Quality{0}", CardValue.card.Quality));
            CardRole.sprite = ResLoad.GetSprite("CommonAtlas", CardValue.card.Icon + "_L_Icon");
            CardRole.SetNativeSize();

            if (CardInfo != null)
            {
                IsGet = true;
                RefreshGetInfo();
                // Quality 4 and up gets the UIShiny effect. Lower qualities and unheld cards have
                // it switched off, so a refreshed item does not keep the effect from an earlier
                // card.
                ShowOrHideShiny(CardValue.card.Quality >= 4);

                zhiyeIcon.gameObject.SetActive(true);
                typeIcon.gameObject.SetActive(true);
                // Type2 of 2 picks "shuchu", 1 picks "roudun" and any other value "fuzhu". Type1
                // of 1 picks "jincheng", anything else "yuancheng".
                zhiyeIcon.sprite = ResLoad.GetSprite("CommonAtlas", CardInfo.Card.Type2 == 2 ? "shuchu":(CardInfo.Card.Type2 == 1 ? "roudun":"fuzhu"));
                typeIcon.sprite= ResLoad.GetSprite("CommonAtlas", CardInfo.Card.Type1 == 1 ? "jincheng":"yuancheng");
            }
            else
            {
                zhiyeIcon.gameObject.SetActive(false);
                typeIcon.gameObject.SetActive(false);
                IsGet = false;
                ShowOrHideShiny(false);
                RefreshUnGetInfo();
            }
            GetState.gameObject.SetActive(IsGet);
            UnGetState.gameObject.SetActive(!IsGet);
        }

        private void RefreshGetInfo()
        {
            HasChosedTag.SetActive(CardInfo.CardPot > 0);

            CardQualityLv.sprite = ResLoad.GetSprite("CommonAtlas", string.Format("QualityLv{0}", CardValue.card.Quality));

            int costCard = DataUtil.GetCardCostCard(CardInfo);
            // The piece count is Count minus one against the upgrade cost. For example, Count 6
            // with cost 5 shows "5/5" and fills the bar. At level 20 or above the text becomes
            // "Max".
            CardPieceCount.text = CardInfo.Lv < 20 ? string.Format("{0}/{1}", CardInfo.Count - 1, costCard) : "Max";
            CollectPro.fillAmount = ((float)(CardInfo.Count - 1) / costCard);

            // The level-up marker needs both enough pieces and a level under 20, so a level-20
            // card never shows it however many pieces it holds.
            CanLevelUp.gameObject.SetActive(CardInfo.Count - 1 >= costCard && CardInfo.Lv < 20);
            ShowLevelInfo(CardValue.card.Quality, CardValue.Lv);

            RefreshFight();
        }

        private void ShowLevelInfo(int quality, int lv)
        {
            // Only qualities 1 to 4 set a colour. Any other quality leaves LevelTxt showing
            // whatever it had before.
            switch (quality)
            {
                case 1: LevelTxt.text = string.Format("<color=#67340F>{0}</color>", lv); break;
                case 2: LevelTxt.text = string.Format("<color=#FFFFFF>{0}</color>", lv); break;
                case 3: LevelTxt.text = string.Format("<color=#9D541F>{0}</color>", lv); break;
                case 4: LevelTxt.text = string.Format("<color=#4C3983>{0}</color>", lv); break;
            }

        }

        public void RefreshFight()
        {
            FightTxt.text = MathUtil.GetSoliderFight(CardInfo).ToString();
        }

        private void RefreshUnGetInfo()
        {
        }

        /// <summary>
        /// 选卡后回调
        /// </summary>
        public void OnClickCard()
        {
            // The callback runs from the info panel, so the group learns of the choice only when
            // the player confirms there.
            PanelMgr.Open<UISoliderCardInfo>(new UICardInfoUIParam(CardId, () =>
            {
                CardGroup.OnCardChosed(this);
            }));
        }

        /// <summary>
        /// 替换后刷新
        /// </summary>
        public void RefreshChosed(CardItem cardItem)
        {
            // Everything is read from cardItem, whose CardInfo is dereferenced, so it must be a
            // held card. This item's CardId, CardInfo and IsGet are left unchanged.
            CardQuality.sprite = ResLoad.GetSprite("CommonAtlas", string.Format("Quality{0}", cardItem.CardValue.card.Quality));
            CardRole.sprite = ResLoad.GetSprite("CommonAtlas", cardItem.CardValue.card.Icon + "_L_Icon");
            CardRole.SetNativeSize();
            CardQualityLv.sprite = ResLoad.GetSprite("CommonAtlas", string.Format("QualityLv{0}", cardItem.CardValue.card.Quality));
            ShowLevelInfo(cardItem.CardValue.card.Quality, cardItem.CardValue.Lv);

            int costCard = DataUtil.GetCardCostCard(cardItem.CardInfo);
            CardPieceCount.text = cardItem.CardInfo.Lv < 20 ? string.Format("{0}/{1}", cardItem.CardInfo.Count - 1, costCard) : "Max";
            CollectPro.fillAmount = ((float)(cardItem.CardInfo.Count - 1) / costCard);

            CanLevelUp.gameObject.SetActive(cardItem.CardInfo.Count - 1 >= costCard && cardItem.CardInfo.Lv < 20);
        }

        private void ShowOrHideShiny(bool show)
        {
            // Both images need a UIShiny component, since the GetComponent result is used
            // directly.
            CardQuality.GetComponent<UIShiny>().enabled = show;
            CardRole.GetComponent<UIShiny>().enabled = show;
        }
    }
}
