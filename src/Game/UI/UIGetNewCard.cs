/*
 * Reveals a newly obtained card. OnOpen reads the card id from its Param, resolves stats and skill
 * through DataUtil.GetCardValue, and fills the quality background, portrait, type icons and skill
 * texts. UISoliderAtlas is put on open and cleared on close, so its sprites are held only while
 * the panel is up. OnCickBack closes the panel first and then runs the opener's callback.
 */
using System;
using DG.Tweening;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace Game.UI
{
    public class UIGetNewCard : UIPanelBase
    {
        public UnityEngine.UI.Image BackImg;
        public UnityEngine.UI.Image HeadImg;
        public UnityEngine.UI.Text NameTxt;
        public UnityEngine.UI.Text BloodTxt;
        public UnityEngine.UI.Text AttackTxt;
        public UnityEngine.UI.Image TypeImg1; // 攻或防
        public UnityEngine.UI.Image TypeImg2; // 攻或防
        public Image SkillIcon;
        public Text SkillNameTxt;
        public Text SkillDescTxt;

        private Param _param;
        private CardValue CardValue;
        private int CardId;
        protected override void OnOpen()
        {
            base.OnOpen();
            ResLoad.PutAtlas("UISoliderAtlas");

            _param = param as Param;

            CardId = _param.newCardId;
            CardValue = DataUtil.GetCardValue(CardId, -1);

            // Quality picks the background by name; for example, Quality 3 loads "Quality3" from
            // CommonAtlas.
            BackImg.sprite = ResLoad.GetSprite("CommonAtlas", string.Format("Quality{0}", CardValue.card.Quality));
            HeadImg.sprite = ResLoad.GetSprite("CommonAtlas", CardValue.card.Icon + "_L_Icon");

            NameTxt.text = CardValue.card.Name;

            // 攻或防
            TypeImg1.sprite = ResLoad.GetSprite("UISoliderAtlas", CardValue.card.Type2 == 2 ? "gongjiIcon1" : "fangyuIcon1");
            // Type1 equal to 2 selects "far" and any other value selects "short"; Type2 on the
            // line above chooses between its two icons the same way.
            TypeImg2.sprite = ResLoad.GetSprite("UISoliderAtlas", CardValue.card.Type1 == 2 ? "far" : "short");

            BloodTxt.text = CardValue.Blood.ToString();
            AttackTxt.text = CardValue.Attack.ToString();

            //技能
            SkillIcon.sprite = ResLoad.GetSprite("ItemIconAtlas", CardValue.skillv.icon == null ? "" : CardValue.skillv.icon);
            // A null skill icon was passed to GetSprite as an empty name, not null; the skill name
            // is wrapped in 《》 brackets.
            SkillNameTxt.text = "《" + CardValue.skillv.name + "》";
            SkillDescTxt.text = CardValue.skillv.desc1;
        }

        public void OnCickBack()
        {
            Trunk.PanelMgr.Close<UIGetNewCard>();
            // callBack is optional, and the null-conditional call skips it when the opener passed
            // null.
            _param.callBack?.Invoke();
        }

        protected override void OnClose()
        {
            base.OnClose();
            ResLoad.ClearAtlas("UISoliderAtlas");
        }

        public class Param : UIParam
        {
            public int newCardId;
            public Action callBack;

            public Param(int newCardId, Action callBack)
            {
                this.newCardId = newCardId;
                this.callBack = callBack;
            }
        }
    }
}
