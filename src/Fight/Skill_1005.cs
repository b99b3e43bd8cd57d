/*
 * Stuns enemies found around the owner. CheckFireTarget fills SkillTargets from
 * SoliderCtrl.SearchSoliderToSoliders. SkillFire hands a non-empty list to SkillOwner.Skill.
 * SkillTrigger plays the view effect and puts each eligible soldier into the BeCtrl state with the
 * Giddy control type.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 撼地术
    /// </summary>
    public class Skill_1005 : Skill
    {
        public Skill_1005(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1005 Skill Trigger");
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void SkillTrigger(List<SoliderBase> soliders)
        {
            // SkillView_1005.SkillFire reads the first entry, so this list must not be empty.
            View.SkillFire(soliders);
            for (int i = 0; i < soliders.Count; i++)
            {
                var solider = soliders[i];
                // Soldiers that refuse a state change, are already dead or are towers are skipped;
                // the rest get Model.SkillCurrentValue as the control argument.
                if (solider.CanChangeState() && solider.SoliderState != ESoliderState.Death && solider.SoldierType != ESoldierType.Camp)
                    solider.StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[] { ECtrlType.Giddy, Model.SkillCurrentValue }, false);
            }
        }

        /// <summary>
        /// 检测找到范围内所有敌人
        /// </summary>
        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            List<SoliderBase> targets = SkillOwner.SoliderCtrl.SearchSoliderToSoliders(1, SkillOwner, 2f, false);
            // A dead owner keeps an empty list, so SkillFire will not call Skill.
            if (SkillOwner.SoliderState != ESoliderState.Death && targets.Count > 0)
                SkillTargets = targets;
        }
    }
}
