/*
 * Plays the effect named "Skill_" + SkillV.ID + "Effect" from the owner at targets[0], so an ID of
 * 1012 gives Skill_1012Effect. An empty list throws.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 武僧霸下 下压向下
    /// </summary>
    public class SkillView_1012 : SKillView
    {
        public SkillView_1012(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
        public override void SkillFire(List<SoliderBase> targets)
        {
            EffectTool.Ins.Skill(SkillOwner, targets[0], "Skill_" + SkillV.ID + "Effect");
        }
    }
}
