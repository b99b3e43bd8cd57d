/*
 * Plays the effect named "Skill_" + SkillV.ID + "Effect" from the owner toward targets[0], so an
 * ID of 1006 gives Skill_1006Effect. Targets must be non-empty.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 裂波 横冲直撞
    /// </summary>
    public class SkillView_1006 : SKillView
    {
        public SkillView_1006(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
        public override void SkillFire(List<SoliderBase> targets)
        {
            EffectTool.Ins.Skill(SkillOwner, targets[0], "Skill_" + SkillV.ID + "Effect");
        }
    }
}
