/*
 * Plays the effect named "Skill_" + SkillV.ID + "Effect" from the owner at targets[0]; an ID of
 * 1005 gives Skill_1005Effect. An empty list throws on the index.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 撼地术
    /// </summary>
    public class SkillView_1005 : SKillView
    {
        public SkillView_1005(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
        public override void SkillFire(List<SoliderBase> targets)
        {
            EffectTool.Ins.Skill(SkillOwner, targets[0], "Skill_" + SkillV.ID + "Effect");
        }
    }
}
