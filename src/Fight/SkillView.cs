/*
 * Links a soldier to a skill's visual data so the skill's effect can be played on that soldier.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    public class SKillView
    {
        public SoliderBase SkillOwner;
        public SkillV SkillV;

        public SKillView(SoliderBase owner, SkillV skillv)
        {
            SkillOwner = owner;
            SkillV = skillv;
        }
        //发射技能(动画结束阶段技能处理)
        public virtual void SkillFire(List<SoliderBase> targets)
        {
            // The owner is passed as both source and target, and the effect name comes from the
            // ID, so ID 12 gives "Skill_12Effect".
            EffectTool.Ins.Skill(SkillOwner, SkillOwner, $"Skill_{SkillV.ID}Effect");
        }
    }
}
