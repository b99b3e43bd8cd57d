/*
 * Shows camp stats before and after a level-up. The Param holds the old level, blood and attack,
 * while the new values are read from CampModel at open. It must therefore open after LvUpCamp has
 * run, as UICampGroup does.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
	public class UICampLevelUp : UIPanelBase 
	{
        public Text LvPro;
        public Text LvNext;
        public Text BloodPro;
        public Text BloodNext;
        public Text AttackPro;
        public Text AttackNext;

        protected override void OnOpen()
        {
            base.OnOpen();
            Param _param = param as Param;

            LvPro.text = "LV." + _param.LvPro.ToString();
            BloodPro.text = _param.BloodPro.ToString();
            AttackPro.text = _param.AttackPro.ToString();

            // Next values come from the live CampModel, not from the Param.
            LvNext.text = "LV." + (Singleton<CampModel>.Ins.CampInfo.Level).ToString();
            BloodNext.text = (Singleton<CampModel>.Ins.CampInfo.Blood).ToString();
            AttackNext.text = (Singleton<CampModel>.Ins.CampInfo.Attack).ToString();
        }

        public void OnClickClose()
        {
            Trunk.PanelMgr.Close<UICampLevelUp>();
        }

        public class Param : UIParam
        {
            public int LvPro;
            public int BloodPro;
            public int AttackPro;

            public Param(int LvPro, int BloodPro, int AttackPro)
            {
                this.LvPro = LvPro;
                this.BloodPro = BloodPro;
                this.AttackPro = AttackPro;
            }
        }
    }
}
