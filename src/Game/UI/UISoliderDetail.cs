/*
 * Shows a read-only stat sheet for one card id. On open it fetches the held card (level -1 when
 * not held) and its CardValue. It then writes attack and blood with their per-level additions
 * included, attack speed and summon cooldown converted from milliseconds to seconds, summon cost,
 * range type and description.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
namespace Game.UI
{
    //详情
    public class UISoliderDetail : UIPanelBase
    {
        public Text AttackTxt;
        public Text BloodTxt;
        public Text SpeedTxt;
        public Text CDTxt;
        public Text CostTxt;
        public Text AreaTxt;
        public Text Desc;

        /// <summary>
        /// Cast from the base panel's param on each open.
        /// </summary>
        Param _param;
        protected override void OnOpen()
        {
            base.OnOpen();
            _param = param as Param;
            CardInfo cardinfo = Singleton<HoldCardModel>.Ins.GetHoldCard(_param.cardId);
            CardValue cardvalue = DataUtil.GetCardValue(_param.cardId, cardinfo != null ? cardinfo.Lv : -1);
            // Unlike the card info panel, which shows "+N" separately, this sums the base and
            // per-level values. For example, 120 + 15 shows "135".
            AttackTxt.text = (cardvalue.AttackLvAdd + cardvalue.Attack).ToString();
            BloodTxt.text = (cardvalue.BloodLvAdd + cardvalue.Blood).ToString();
            // Dividing by 1000f gives seconds. For example, 1500 shows "1.5s".
            SpeedTxt.text = (cardvalue.soliderm.attackSpeed / 1000f).ToString() + "s";
            CDTxt.text = (cardvalue.soliderm.summonCD / 1000f).ToString() + "s";
            CostTxt.text = cardvalue.soliderm.summonCost.ToString();
            // Type1 of 1 shows the melee label, and every other value shows the ranged label.
            AreaTxt.text = cardvalue.card.Type1 == 1 ? "近战" : "远程";
            Desc.text = cardvalue.card.Desc;
        }
        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UISoliderDetail>();
        }
        public class Param : UIParam
        {
            public int cardId;
            public Param(int cardId)
            {
                this.cardId = cardId;
            }
        }
    }
}
