/*
 * Shows a camp skill's level and cooldown before and after an upgrade, plus the new description.
 * It finds the CampSkillInfo by the Param's skill ID, reads CampSkillData, and treats the current
 * Lv as the new level.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Game.UI
{
	public class UICampSkillLvUp : UIPanelBase 
	{
        private string blackColor = "<color=#0A0A0A>";
        private string greyColor = "<color=#808080>";
        private string greenColor = "<color=#1C9D44>";

        public Text LvPro;
        public Text LvNext;
        public Text CDPro;
        public Text CDNext;
        public Text DescTxt;

        private CampSkillInfo skillInfo;
        private CampSkill campSkill;

        protected override void OnOpen()
        {
            base.OnOpen();
            Param _param = param as Param;

            skillInfo = Singleton<CampSkillModel>.Ins.campSkillInfos.Find(a => a.ID == _param.skillId);
            
            campSkill = Trunk.ConfigMgr.CampSkillData.CampSkillDic[_param.skillId];

            // Lv has already been raised, so e.g. Lv 3 shows LV.2 to LV.3 with skillCD[1] and
            // skillCD[2]. This needs Lv to be at least 2.
            int proLv = skillInfo.Lv - 1;
            int nextLv = skillInfo.Lv;

            int prCD = campSkill.skillCD[proLv-1];
            int nexCD = campSkill.skillCD[nextLv - 1];

            LvPro.text = "LV." + proLv.ToString();
            LvNext.text = "LV." + nextLv.ToString();

            CDPro.text = prCD.ToString();
            CDNext.text = nexCD.ToString();

            int skill = campSkill.skill[nextLv - 1];
            // Same template substitution as the UICampSkill detail view, using the new level's
            // skill value.
            string desc = campSkill.skillDesc.Replace("@", blackColor);
            desc = desc.Replace("Value", skill.ToString());
            desc = desc.Replace("$", "</color>");
            DescTxt.text = desc;
        }

        public void OnClickClose()
        {
            Trunk.PanelMgr.Close<UICampSkillLvUp>();
        }

        public class Param : UIParam
        {
            public int skillId;

            public Param(int skillId)
            {
                this.skillId = skillId;
            }
        }
    }
}
