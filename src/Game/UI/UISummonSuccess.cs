/*
 * Plays the reveal of summoned cards. OnInit fills one CardGroup slot per card id, records the
 * slot's layout position and moves it to AppearPoint, then starts a spine animation. After 800 ms
 * the cards fade in and fly back to their recorded positions. After a further 1000 ms, the buttons
 * for the summon type are enabled and any new cards are shown one by one through UIGetNewCard.
 * backBtn stays non-interactable until that second timer runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
namespace Game.UI
{
    //召唤成功
    public class UISummonSuccess : UIPanelBase
    {
        public Transform CardGroup;
        public Transform AppearPoint;
        public Button closeClickBtn;
        public GameObject SureBtn;
        public GameObject GoonBtn;
        public GameObject OneTimeBtn;
        public Text OneTimeConst;
        public Button backBtn;
        /// <summary>
        /// This is the same List object passed in the param, so removing ids in OnShowNewCard also
        /// empties the caller's list.
        /// </summary>
        private List<int> newCardIds;
        string blackColor = "<color=#0A0A0A>";
        string redColor = "<color=#FF0000>";
        public SkeletonGraphic graphic1;
        public virtual void Enter()
        {
            Game.Util.ResLoad.PutAtlas("UISoliderAtlas");
        }

        protected override void OnInit(UIParam param)
        {
            base.OnInit(param);
            List<int> cardids = (param as SummonSuccessUIParam).Cards;
            newCardIds = (param as SummonSuccessUIParam).newCardIds;
            List<Vector3> cardEndPoints = new List<Vector3>();
            List<Transform> cardConts = new List<Transform>();
            backBtn.interactable = false;
            // Slot i is the i-th child of CardGroup, so there must be at least as many children as
            // card ids. Each slot's children 0 to 3 are the quality frame, icon, name and new
            // badge.
            for (int i = 0; i < cardids.Count; i++)
            {
                Transform item = CardGroup.GetChild(i);
                Image quilityImg = item.GetChild(0).GetComponent<Image>();
                Image iconImg = item.GetChild(1).GetComponent<Image>();
                Text nameTxt = item.GetChild(2).GetComponent<Text>();
                GameObject newImg = item.GetChild(3).gameObject;
                Card card = Trunk.ConfigMgr.GetCard(cardids[i]);
                // An id with no config leaves its slot untouched and out of both lists, so
                // cardConts and cardEndPoints stay index-aligned.
                if (card != null)
                {
                    quilityImg.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", string.Format("Quality{0}", card.Quality));
                    quilityImg.SetNativeSize();
                    iconImg.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", card.Icon + "_L_Icon");
                    iconImg.SetNativeSize();
                    nameTxt.text = card.Name;
                    cardConts.Add(item);
                    // The layout position is recorded before the slot is moved to AppearPoint, so
                    // the later tween can return it there.
                    cardEndPoints.Add(item.position);

                    item.position = AppearPoint.position;
                    // The new badge is shown only for ids listed in newCardIds.
                    newImg.gameObject.SetActive(newCardIds.Contains(cardids[i]));
                }
            }
            graphic1.AnimationState.SetAnimation(0, "animation", false);
            Trunk.TimerMgr.DoOnce(800, () =>
            {
                graphic1.gameObject.SetActive(false);
                for (int j = 0; j < cardConts.Count; j++)
                {
                    Transform item = cardConts[j];
                    CanvasGroup group = item.GetComponent<CanvasGroup>();
                    // Alpha is reset to 0 so the 0.5 s fade starts from invisible, while the 0.3 s
                    // move returns the slot to its recorded position.
                    group.alpha = 0;
                    group.DOFade(1, 0.5f);
                    item.DOMove(cardEndPoints[j], 0.3f).OnComplete(() =>
                    {

                    });
                    item.gameObject.SetActive(true);
                }
                // Runs 1000 ms after the first timer fires, which is 1.8 s after init.
                Trunk.TimerMgr.DoOnce(1000, () =>
                {
                    // For SummonType 2 outside guide step 8, the Sure and OneTime buttons appear
                    // and back stays disabled. In guide step 8, and for every other type, only
                    // back becomes interactable.
                    if ((param as SummonSuccessUIParam).SummonType == 2)
                    {
                        if (Trunk.SaveMgr.GetGuideStep() != 8)
                        {
                            SureBtn.gameObject.SetActive(true);
                            OneTimeBtn.gameObject.SetActive(true);
                            backBtn.interactable = false;
                        }
                        else
                        {
                            backBtn.interactable = true;
                        }
                    }
                    else
                    {
                        backBtn.interactable = true;
                    }
                    // The fixed cost of 300 turns red when MoneyValue is below it.
                    OneTimeConst.text = (Singleton<PlayerModel>.Ins.PlayerInfo.MoneyValue >= 300 ? blackColor : redColor) + 300 + "</color>";
                    OnShowNewCard();
                });
            });


        }

        /// <summary>
        /// Takes the first queued id and opens UIGetNewCard with a callback that calls this method
        /// again, so the ids are shown one after another until the list is empty.
        /// </summary>
        void OnShowNewCard()
        {
            if (newCardIds.Count > 0)
            {
                int cid = newCardIds[0];
                newCardIds.RemoveAt(0);
                Trunk.PanelMgr.Open<UIGetNewCard>(new UIGetNewCard.Param(cid, () => { OnShowNewCard(); }));
            }
        }

        public void OnClickSure()
        {
            Trunk.PanelMgr.Close<UISummonSuccess>();
        }
        public void OnClickOneTime()
        {
            // The panel is closed before the caller's OneTime action runs. The ?. skips the action
            // if it is null.
            Trunk.PanelMgr.Close<UISummonSuccess>();
            (param as SummonSuccessUIParam).OneTime?.Invoke();
        }

        public virtual void Exit()
        {
            Game.Util.ResLoad.ClearAtlas("UISoliderAtlas");
        }

        /// <summary>
        /// Closing the panel during guide step 8 reopens the guide panel.
        /// </summary>
        protected override void OnClose()
        {
            base.OnClose();
            if (Trunk.SaveMgr.GetGuideStep() == 8)
            {
                Trunk.PanelMgr.Open<UIGuidePanel>(null);
            }
        }
    }
    public class SummonSuccessUIParam : UIParam
    {
        public List<int> Cards;
        public System.Action OneTime;
        /// <summary>
        /// 0正常召唤，1钻石召唤，2金币召唤
        /// </summary>
        public int SummonType;
        /// <summary>
        /// New card ids that get a badge and a UIGetNewCard popup. The panel takes this list by
        /// reference and removes ids from it.
        /// </summary>
        public List<int> newCardIds;
        /// <summary>
        /// 剩余次数
        /// </summary>
        public int leftCount;
        public SummonSuccessUIParam(List<int> Cards, System.Action OneTime, int SummonType, List<int> newCardIds, int leftCount = 0)
        {
            this.Cards = Cards;
            this.OneTime = OneTime;
            this.SummonType = SummonType;
            this.newCardIds = newCardIds;
            this.leftCount = leftCount;
        }
    }

}
