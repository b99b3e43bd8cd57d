/*
 * Shows the detail panel for one soldier card. OnInit reads the card id from UICardInfoUIParam,
 * looks up the player's held card and its CardValue, and decides which of the level-up and fight
 * buttons stay visible. RefresInfo then redraws every section from CardInfo and CardValue:
 * portrait, level and copy progress, blood and attack, the skill, and its three tiered bonuses. A
 * card the player does not hold (CardInfo null) is shown in the locked state with both action
 * buttons hidden. Several handlers check the saved guide step so the tutorial panel can drive
 * them, and each Play/Stop guide pair moves a button into a guide container and back.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
namespace Game.UI
{
    public class UISoliderCardInfo:UIPanelBase
    {
        public Image QuilityBack;
        public Image QuilityIcon;
        public Image HeadIcon;
        public Image CollectPro;
        public Text LvTxt;
        public Text FightTxt;
        public Text CollectTxt;
        public Text NameTxt;
        public Image TypeIcon;
        public Image AttackIcon;
        public Text BloodTxt;
        public Text BloodAddTxt;
        public Text AttackTxt;
        public Text AttackAddTxt;
        public Image SkillIcon;
        public Text SkillNameTxt;
        public Text SkillDescTxt;
        public Image skillLock1;
        public Text SkillAttributeTxt1;
        public Text SkillAttributeTxt1_1;
        public Text SkillAttributeTxt1_2;
        public Image skillLock2;
        public Text SkillStateTxt1;
        public Text SkillAttributeTxt2;
        public Text SkillAttributeTxt2_1;
        public Text SkillAttributeTxt2_2;
        public Image skillLock3;
        public Text SkillStateTxt2;
        public Text SkillAttributeTxt3;
        public Text SkillAttributeTxt3_1;
        public Text SkillAttributeTxt3_2;
        public Text SkillStateTxt3;

        public GameObject GetState;
        public GameObject UnGetState;
        public GameObject UnCanLvUp;
        public GameObject CanLvUp;
        public Button CancelBtn;
        public Button LvUpBtn;
        public Button FightBtn;

        public Text CostCoinTxt;
        public Text LvExpRewardTxt;

        public SkeletonGraphic LvUpEffect;

        /// <summary>
        /// Null when the player does not hold this card. Most refresh code branches on isUnLock
        /// instead of testing this again.
        /// </summary>
        public CardInfo CardInfo;
        /// <summary>
        /// Values fetched for a specific level. After a level-up they are fetched again, because
        /// they are not recomputed on their own.
        /// </summary>
        public CardValue CardValue;
        /// <summary>
        /// Rich-text opening tags. Every use is closed with a matching "&lt;/color&gt;".
        /// </summary>
        string blackColor = "<color=#0A0A0A>";
        string greyColor = "<color=#808080>";
        string greenColor = "<color=#1C9D44>";
        string skillUnLockName = "skillUnLock";//技能已解锁
        string skillLockName = "skillLock";//技能未解锁
        /// <summary>
        /// Copied from the init parameter and used for lookups, the fight call and opening the
        /// detail panel.
        /// </summary>
        public int CardId;
        public bool isUnLock;
        /// <summary>
        /// Kept so OnClickFight can invoke OnFightCallBack after init.
        /// </summary>
        UICardInfoUIParam Param;
        /// <summary>
        /// Original parents saved by the Play*Guide methods and restored by the matching Stop*Guide
        /// methods, so each Play call must come before its Stop call.
        /// </summary>
        Transform fightPare;
        Transform levelUpPare;
        Transform closePare;
        public virtual void Enter()
        {
        }

        /// <summary>
        /// CardInfo and CardValue must be set before the type icons and the refresh, because all of
        /// them read these two fields.
        /// </summary>
        protected override void OnInit(UIParam param)
        {
            base.OnInit(param);
            Param = param as UICardInfoUIParam;
            this.CardId = Param.CardId;
            this.CardInfo = Singleton<HoldCardModel>.Ins.GetHoldCard(CardId);
            // A level of -1 is passed when the card is not held, so the values come from the
            // configured card rather than a player level.
            this.CardValue = DataUtil.GetCardValue(CardId, CardInfo != null ? CardInfo.Lv : -1);
            // Type2 of 2 picks "shuchu" and 1 picks "roudun". Any other value falls through to
            // "fuzhu".
            this.TypeIcon.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", this.CardValue.card.Type2 == 2 ? "shuchu" : this.CardValue.card.Type2 == 1 ? "roudun" : "fuzhu");
            // Type1 of 1 picks "jincheng". Every other value picks "yuancheng".
            this.AttackIcon.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", this.CardValue.card.Type1 == 1 ? "jincheng" : "yuancheng");
            this.isUnLock = CardInfo != null;
            if (isUnLock)
            {
                // CardPot is the field GetPotIndex matches against slot numbers 1 to 5. When it is
                // zero or more, the fight button is hidden and the level-up button is moved to the
                // centre.
                if (CardInfo.CardPot >= 0)
                {
                    FightBtn.gameObject.SetActive(false);
                    LvUpBtn.transform.localPosition = Vector3.zero;
                }
                else if (CardInfo.Lv >= 20)
                {
                    LvUpBtn.gameObject.SetActive(false);
                    FightBtn.transform.localPosition = Vector3.zero;
                }
            }
            else
            {
                LvUpBtn.gameObject.SetActive(false);
                FightBtn.gameObject.SetActive(false);
            }
            GetState.SetActive(isUnLock);
            UnGetState.SetActive(!isUnLock);
            RefresInfo();


        }
        /// <summary>
        /// While guide step 8 is at sub-step 3, opening this panel moves the tutorial on to its
        /// next prompt.
        /// </summary>
        protected override void OnOpen()
        {
            base.OnOpen();
            if (Trunk.SaveMgr.GetGuideStep() == 8)
            {
                UIGuidePanel p = Trunk.PanelMgr.Get<UIGuidePanel>();
                if (p.guide8step == 3)
                {
                    p.PlayGuideStep8();
                }
            }
        }
        /// <summary>
        /// Redraws all sections. It runs once from OnInit and again after each successful level-up.
        /// </summary>
        void RefresInfo()
        {
            RefreshSoliderInfo();
            RefreshLvInfo();
            // A held card passes its own level. A card not held passes the configured card level.
            RefreshAttribute(isUnLock ? this.CardInfo.Lv : this.CardValue.card.Level);
            RefreshSkill();
            RefreshSkillState();
            // Previews the summoner experience for the next level (Lv + 1), and is left empty when
            // the card is not held.
            LvExpRewardTxt.text = this.CardInfo == null ? "" : string.Format("升级后召唤师经验+{0}", Game.Util.AttributeUtil.GetCardRewardExp(this.CardInfo.Lv + 1));
        }
        void RefreshSoliderInfo()
        {
            // Sprite names are built from Quality. For example, Quality 3 gives "Quality3" for the
            // frame and "QualityLv3" for the badge.
            this.QuilityBack.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", string.Format("Quality{0}", this.CardValue.card.Quality));
            this.QuilityIcon.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", string.Format("QualityLv{0}", this.CardValue.card.Quality));
            this.HeadIcon.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", this.CardValue.card.Icon + "_L_Icon");
            this.NameTxt.text = this.CardValue.card.Name;
        }
        /// <summary>
        /// Fills the level and collection area only for a held card. For a card not held, these
        /// texts keep whatever they already show.
        /// </summary>
        void RefreshLvInfo()
        {
            if (isUnLock)
            {
                this.FightTxt.text = this.CardValue.FightValue.ToString();
                // One is subtracted from Count before comparing. For example, Count 5 shows 4
                // against the copy cost.
                int currentcount = this.CardInfo.Count - 1;
                int nextcount = DataUtil.GetCardCostCard(this.CardInfo);
                // Below level 20 this shows "current/needed", such as "4/8". At level 20 or above
                // it shows "Max".
                this.CollectTxt.text = this.CardInfo.Lv < 20 ? string.Format("{0}/{1}", currentcount, nextcount) : "Max";
                // The float cast avoids integer division. For example, 4/8 gives a fill of 0.5,
                // and a full 8/8 or more fills the bar.
                this.CollectPro.fillAmount = (float)currentcount / nextcount;
                this.LvTxt.text = this.CardInfo.Lv.ToString();
                int cost = DataUtil.GetCardCostCoin(this.CardInfo.Lv);
                this.CostCoinTxt.text = cost.ToString();
                // Level-up is offered only when there are enough copies and the level is below 20.
                // UnCanLvUp then reads CanLvUp's active state, so this line must run first.
                CanLvUp.gameObject.SetActive(currentcount >= nextcount && this.CardInfo.Lv < 20);
                UnCanLvUp.SetActive(!CanLvUp.activeSelf);
                // Qualities 1 to 4 tint the level number. Any other quality keeps the plain number
                // set just above.
                switch (this.CardValue.card.Quality)
                {
                    case 1:
                        this.LvTxt.text = string.Format("<color=#67340F>{0}</color>", this.CardInfo.Lv);
                        break;
                    case 2:
                        this.LvTxt.text = string.Format("<color=#FFFFFF>{0}</color>", this.CardInfo.Lv);
                        break;
                    case 3:
                        this.LvTxt.text = string.Format("<color=#9D541F>{0}</color>", this.CardInfo.Lv);
                        break;
                    case 4:
                        this.LvTxt.text = string.Format("<color=#4C3983>{0}</color>", this.CardInfo.Lv);
                        break;
                }

                if (this.CardInfo.Lv >= 20)
                {
                    LvUpBtn.gameObject.SetActive(false);
                    FightBtn.transform.localPosition = Vector3.zero;
                }
            }

        }
        /// <summary>
        /// Shows base blood and attack, plus a "+N" suffix for the per-level addition. The suffix
        /// is empty when the addition is zero or negative. For example, BloodLvAdd 0 gives no
        /// suffix and 35 gives "+35".
        /// </summary>
        void RefreshAttribute(int lv)
        {
            int bloodLvAdd = this.CardValue.BloodLvAdd;
            int attackLvAdd = this.CardValue.AttackLvAdd;
            BloodTxt.text = "血量    " + this.CardValue.Blood.ToString();
            AttackTxt.text = "攻击    " + this.CardValue.Attack.ToString();
            BloodAddTxt.text = bloodLvAdd <= 0 ? "" : "+" + bloodLvAdd.ToString();
            AttackAddTxt.text = attackLvAdd <= 0 ? "" : "+" + attackLvAdd.ToString();

        }
        void RefreshSkill()
        {
            // A null skill icon name is passed as an empty string instead.
            SkillIcon.sprite = Game.Util.ResLoad.GetSprite("ItemIconAtlas", this.CardValue.skillv.icon == null ? "" : this.CardValue.skillv.icon);
            SkillNameTxt.text = "《" + this.CardValue.skillv.name + "》";
            SkillDescTxt.text = this.CardValue.skillv.desc1;
        }

        /// <summary>
        /// Draws the three unlockable tiers. Each tier's text, state label and lock sprite depend
        /// on whether the card level has reached that tier's threshold.
        /// </summary>
        void RefreshSkillState()
        {
            // A card not held is treated as level 1 here, so every tier shows as locked.
            int lv = isUnLock ? this.CardInfo.Lv : 1;
            // Every card except id 18 uses thresholds 6, 10 and 14, with text built by
            // GetSkillDesc1 and GetSkillDesc2. Card 18 uses fixed text with thresholds 5, 10 and
            // 15.
            if (this.CardId != 18)
            {
                SkillAttributeTxt1.text = GetSkillDesc1(6, 1);
                SkillAttributeTxt1_1.text = GetSkillDesc2(6, 1);
                SkillAttributeTxt2.text = GetSkillDesc1(10, 2);
                SkillAttributeTxt2_1.text = GetSkillDesc2(10, 2);
                SkillAttributeTxt3.text = GetSkillDesc1(14, 3);
                SkillAttributeTxt3_1.text = GetSkillDesc2(14, 3);
                // For example, at level 8 tier 1 shows green "已解锁", while tiers 2 and 3 show grey
                // "10级解锁" and "14级解锁".
                SkillStateTxt1.text = (lv >= 6 ? greenColor : greyColor) + (lv >= 6 ? "已解锁" : "6级解锁") + "</color>";
                SkillStateTxt2.text = (lv >= 10 ? greenColor : greyColor) + (lv >= 10 ? "已解锁" : "10级解锁") + "</color>";
                SkillStateTxt3.text = (lv >= 14 ? greenColor : greyColor) + (lv >= 14 ? "已解锁" : "14级解锁") + "</color>";
                skillLock1.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", lv >= 6 ? skillUnLockName : skillLockName);
                skillLock2.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", lv >= 10 ? skillUnLockName : skillLockName);
                skillLock3.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", lv >= 14 ? skillUnLockName : skillLockName);
                // All three *_1 texts come from GetSkillDesc2, so they are either all empty
                // (valueType -1) or all filled. The icon images are set only in the filled case.
                if (!string.IsNullOrEmpty(SkillAttributeTxt1_1.text))
                {
                    // Each attribute text is expected to have an Image as its first child.
                    SkillAttributeTxt1_1.transform.GetChild(0).GetComponent<Image>().sprite = Game.Util.ResLoad.GetSprite("ItemIconAtlas", this.CardValue.skillv.icon == null ? "" : this.CardValue.skillv.icon);
                    SkillAttributeTxt2_1.transform.GetChild(0).GetComponent<Image>().sprite = Game.Util.ResLoad.GetSprite("ItemIconAtlas", this.CardValue.skillv.icon == null ? "" : this.CardValue.skillv.icon);
                    SkillAttributeTxt3_1.transform.GetChild(0).GetComponent<Image>().sprite = Game.Util.ResLoad.GetSprite("ItemIconAtlas", this.CardValue.skillv.icon == null ? "" : this.CardValue.skillv.icon);
                }

            }
            else
            {
                // Unlocked tiers use black text and locked tiers use grey. The numbers inside are
                // always wrapped in their own green tag, nested inside the outer color.
                this.SkillAttributeTxt1_2.text = (lv >= 5 ? blackColor : greyColor) + "横扫敌人时,恢复自身" + greenColor + "5%</color>的生命</color>";
                this.SkillAttributeTxt2_2.text = (lv >= 10 ? blackColor : greyColor) + "横扫敌人时,击退范围内所有敌人且眩晕" + greenColor + "2</color>秒</color>";
                this.SkillAttributeTxt3_2.text = (lv >= 15 ? blackColor : greyColor) + "横扫敌人时,召唤一个分身(分身拥有" + greenColor + "40%</color>属性,最多存在" + greenColor + "3</color>只)</color>";

                this.SkillStateTxt1.text = (lv >= 5 ? greenColor : greyColor) + (lv >= 5 ? "已解锁" : "5级解锁") + "</color>";
                this.SkillStateTxt2.text = (lv >= 10 ? greenColor : greyColor) + (lv >= 10 ? "已解锁" : "10级解锁") + "</color>";
                this.SkillStateTxt3.text = (lv >= 15 ? greenColor : greyColor) + (lv >= 15 ? "已解锁" : "15级解锁") + "</color>";
                this.skillLock1.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", lv >= 5 ? skillUnLockName : skillLockName);
                this.skillLock2.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", lv >= 10 ? skillUnLockName : skillLockName);
                this.skillLock3.sprite = Game.Util.ResLoad.GetSprite("CommonAtlas", lv >= 15 ? skillUnLockName : skillLockName);

                SkillAttributeTxt1_2.transform.GetChild(0).GetComponent<Image>().sprite = Game.Util.ResLoad.GetSprite("ItemIconAtlas", this.CardValue.skillv.icon == null ? "" : this.CardValue.skillv.icon);
                SkillAttributeTxt2_2.transform.GetChild(0).GetComponent<Image>().sprite = Game.Util.ResLoad.GetSprite("ItemIconAtlas", this.CardValue.skillv.icon == null ? "" : this.CardValue.skillv.icon);
                SkillAttributeTxt3_2.transform.GetChild(0).GetComponent<Image>().sprite = Game.Util.ResLoad.GetSprite("ItemIconAtlas", this.CardValue.skillv.icon == null ? "" : this.CardValue.skillv.icon);
            }

        }
        /// <summary>
        /// Builds the fixed "+20% blood, +20% attack" line. The labels are black when the card
        /// level reaches unLockLv and grey otherwise, and the percentages are always green.
        /// </summary>
        string GetSkillDesc1(int unLockLv, int index)
        {
            // A card not held counts as level -1, which is below every threshold, so its labels
            // are always grey.
            int lv = this.CardInfo != null ? this.CardInfo.Lv : -1;
            return (lv >= unLockLv ? blackColor : greyColor) + "血量</color>" + greenColor + "+20%</color> " + (lv >= unLockLv ? blackColor : greyColor) + "攻击</color>" + greenColor + "+20%</color>";

        }
        /// <summary>
        /// Returns empty when skillm.valueType is -1. Otherwise it fills the desc2 template: "@"
        /// becomes the opening color tag, "Value" becomes values[index] (with "%" appended when
        /// valueType is 1), and "$" becomes "&lt;/color&gt;".
        /// </summary>
        string GetSkillDesc2(int unLockLv, int index)
        {
            int lv = this.CardInfo != null ? this.CardInfo.Lv : -1;
            // Example: desc2 "@Damage Value$" with values[2] = 30, valueType 1, level 12 and
            // unLockLv 10 gives "<color=#0A0A0A>Damage 30%</color>". values needs an entry at each
            // index passed, up to 3.
            return this.CardValue.skillm.valueType == -1 ? "" : (this.CardValue.skillv.desc2.Replace("@", lv >= unLockLv ? blackColor : greyColor).Replace("Value", this.CardValue.skillm.valueType == 1 ? this.CardValue.skillm.values[index].ToString() + "%" : this.CardValue.skillm.values[index].ToString()).Replace("$", "</color>"));
        }
        /// <summary>
        /// During guide step 8 at sub-step 3, this calls SetCardFight(2, 3) with fixed arguments
        /// whatever CardId is, advances the guide, closes the panel and stops.
        /// </summary>
        public void OnClickFight()
        {
            if (Trunk.SaveMgr.GetGuideStep() == 8)
            {
                var guide8 = Trunk.PanelMgr.Get<UIGuidePanel>();
                if (guide8.guide8step == 3)
                {
                    Trunk.PanelMgr.Get<UIHallPanel>().CardGroup.SetCardFight(2, 3);
                    guide8.guide8step++;
                    guide8.PlayGuideStep8();
                    Trunk.PanelMgr.Close<UISoliderCardInfo>();
                    return;
                }
            }
            // On the normal path the panel closes before a slot is chosen.
            Trunk.PanelMgr.Close<UISoliderCardInfo>();
            int index = GetPotIndex();
            // GetPotIndex returns a slot number from 1 to 5, which SetCardFight receives as
            // zero-based. For example, free slot 3 becomes SetCardFight(CardId, 2). When no slot
            // is free (-1), the caller's callback runs instead, and the ?. skips it if null.
            if (index > 0)
            {
                Trunk.PanelMgr.Get<UIHallPanel>().CardGroup.SetCardFight(CardId, index - 1);
            }
            else
            {
                Param.OnFightCallBack?.Invoke();
            }
        }

        /// <summary>
        /// Scans slots 5 down to 1 and returns the highest slot that no fight card's CardPot
        /// matches. Returns -1 when all five slots are taken.
        /// </summary>
        int GetPotIndex()
        {
            int index = -1;
            for (int i = 5; i >= 1; i--)
            {
                if (Singleton<HoldCardModel>.Ins.FightCards.Find((a) => { return a.CardPot == i; }) == null)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }
        /// <summary>
        /// Needs three checks to pass: Count - 1 against DataUtil's copy cost (which shows a tip on
        /// failure), the full Count against AttributeUtil's copy cost, and the player's coins
        /// against the coin cost.
        /// </summary>
        public void OnClickLvUp()
        {
            int cardcount = Game.Util.AttributeUtil.GetCardCostCard(this.CardInfo.Lv, this.CardInfo);
            int costcoin = Game.Util.AttributeUtil.GetCardCostCoin(this.CardInfo.Lv);
            int currentcount = this.CardInfo.Count - 1;
            int nextcount = DataUtil.GetCardCostCard(this.CardInfo);
            if (currentcount < nextcount)
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("角色升级所需的数量不足"));
                return;
            }
            // If Count is below cardcount, nothing happens and no tip is shown.
            if (this.CardInfo.Count >= cardcount)
            {
                if (Singleton<PlayerModel>.Ins.PlayerInfo.CoinValue >= costcoin)
                {

                    LvUpEffect.AnimationState.SetAnimation(0, "shengjixiaoguo", false);
                    // Spends the copies, counts the level-up, takes the coins, then logs the event
                    // and grants experience using the CardInfo level read after LvUpCard.
                    Singleton<HoldCardModel>.Ins.LvUpCard(this.CardId, cardcount);
                    Singleton<PlayerModel>.Ins.PlayerInfo.TotalLvCardCount += 1;
                    Singleton<PlayerModel>.Ins.UpdateCoin(-costcoin);
                    Trunk.BIMgr.LvUpAction("Role.Up" + this.CardInfo.Card.ID, this.CardInfo.Lv);
                    Singleton<PlayerModel>.Ins.UpdateExp(DataUtil.GetCardRewardExp(this.CardInfo.Lv));
                    // CardValue is fetched again for the current level before RefresInfo redraws
                    // the panel.
                    this.CardValue = DataUtil.GetCardValue(CardId, CardInfo != null ? CardInfo.Lv : -1);
                    RefresInfo();
                    // Completing a level-up during guide step 8 saves step 10 and advances the
                    // tutorial's sub-step.
                    if (Trunk.SaveMgr.GetGuideStep() == 8)
                    {
                        Trunk.SaveMgr.SetGuideStep(10, true);
                        UIGuidePanel p = Trunk.PanelMgr.Get<UIGuidePanel>();
                        p.guide8step++;
                        p.PlayGuideStep8();
                    }
                }
                else
                {
                    Trunk.PanelMgr.Open<UITip>(new UITip.Param("金币不足!"));
                }
            }
        }
        /// <summary>
        /// At guide step 10, sub-step 6, the cancel button is returned to its parent before guide
        /// step 9 plays. The panel is closed in every case.
        /// </summary>
        public void OnClickCancel()
        {
            if (Trunk.SaveMgr.GetGuideStep() == 10)
            {
                UIGuidePanel p = Trunk.PanelMgr.Get<UIGuidePanel>();
                if (p != null)
                {
                    if (p.guide8step == 6)
                    {
                        StopCancelGuide();
                        p.PlayGuideStep9();
                    }
                }
            }
            Trunk.PanelMgr.Close<UISoliderCardInfo>();
        }
        public void OnClickDetail()
        {
            Trunk.PanelMgr.Open<UISoliderDetail>(new UISoliderDetail.Param(CardId));
        }

        /// <summary>
        /// Saves the fight button's parent, moves the button into the guide container, and places
        /// it at sibling index 2 there. StopFightGuide restores the saved parent.
        /// </summary>
        public void PlayFightGuide(Transform cont)
        {
            fightPare = FightBtn.transform.parent;
            FightBtn.transform.SetParent(cont);
            FightBtn.transform.SetSiblingIndex(2);
        }
        public void StopFightGuide()
        {
            FightBtn.transform.SetParent(fightPare);
        }
        /// <summary>
        /// Same as PlayFightGuide, but for the level-up button. StopLevelGuide restores its parent.
        /// </summary>
        public void PlayLevelGuide(Transform cont)
        {
            levelUpPare = LvUpBtn.transform.parent;
            LvUpBtn.transform.SetParent(cont);
            LvUpBtn.transform.SetSiblingIndex(2);
        }
        public void StopLevelGuide()
        {
            LvUpBtn.transform.SetParent(levelUpPare);
        }
        /// <summary>
        /// Moves the cancel button into the guide container without setting a sibling index.
        /// StopCancelGuide restores its parent.
        /// </summary>
        public void PlayCloseGuide(Transform cont)
        {
            closePare = CancelBtn.transform.parent;
            CancelBtn.transform.SetParent(cont);
        }
        public void StopCancelGuide()
        {
            CancelBtn.transform.SetParent(closePare);
        }
    }

    /// <summary>
    /// Carries the card id to show, and a callback that OnClickFight invokes when no fight slot is
    /// free.
    /// </summary>
    public class UICardInfoUIParam : UIParam
    {
        public int CardId;
        public System.Action OnFightCallBack;
        public UICardInfoUIParam(int CardId, System.Action OnFightCallBack)
        {
            this.CardId = CardId;
            this.OnFightCallBack = OnFightCallBack;
        }
    }


}
