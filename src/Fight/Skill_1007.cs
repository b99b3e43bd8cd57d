/*
 * Weakens the first non-tower enemy. CheckFireTarget picks it and SkillFire passes it to
 * SkillOwner.Skill. If it is still alive, SkillTrigger calls UpdateHitTTValue on its model and
 * triggers buff 1007 on it through EffectTool.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 突袭，骑兵重创对方
    /// </summary>
    public class Skill_1007 : Skill
    {
        public Skill_1007(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1007 Skill Trigger");
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            if (SkillOwner.CurEnmeys.Count > 0 && SkillOwner.CurEnmeys[0].SoldierType != ESoldierType.Camp)
                SkillTargets.Add(SkillOwner.CurEnmeys[0]);
        }

        public override void SkillTrigger(List<SoliderBase> soliders)
        {
            var enemy = soliders[0];
            if (enemy.SoliderState != ESoliderState.Death)
            {
                // The value passed is 100 minus the skill value, so a skill value of 30 passes 70.
                enemy.Model.UpdateHitTTValue(100 - Model.SkillCurrentValue);
                EffectTool.Ins.BuffTrigger(enemy, 1007, true);
            }
        }
    }
}
