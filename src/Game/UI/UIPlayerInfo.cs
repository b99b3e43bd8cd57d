/*
 * Fills the player info panel on open with name, level, experience progress toward the level's
 * cost, and the level bonus shown for both blood and attack.
 */
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIPlayerInfo : UIPanelBase
    {
        public Text NameTxt;
        public Text LvTxt;
        public Text ExpTxt;
        public Image ExpImg;
        public Text BloodTxt;
        public Text AttackTxt;

        protected override void OnOpen()
        {
            base.OnOpen();
            
            RefreshInfo();
        }

        private void RefreshInfo()
        {
            int exp = PlayerModel.Ins.PlayerInfo.Exp;
            int maxExp = AttributeUtil.GetPlayerCostExp(PlayerModel.Ins.PlayerInfo.Lv);

            NameTxt.text = PlayerModel.Ins.PlayerInfo.Name;
            LvTxt.text = PlayerModel.Ins.PlayerInfo.Lv.ToString();

            ExpTxt.text = $"{exp}/{maxExp}";
            // The float cast avoids integer division; for example, 30 of 120 exp gives a fill of
            // 0.25 instead of 0.
            ExpImg.fillAmount = (float)exp / maxExp;
            
            // Blood and attack show the same value from PlayerLevelAddition, e.g. "+5%".
            BloodTxt.text = $"+{AttributeUtil.PlayerLevelAddition()}%";
            AttackTxt.text = $"+{AttributeUtil.PlayerLevelAddition()}%";
        }
        public void OnClikCancel()
        {
            Trunk.PanelMgr.Close<UIPlayerInfo>();
        }
    }
}
