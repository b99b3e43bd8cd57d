/*
 * Skill view for 1010 whose SkillFire override is empty, so the base SkillFire never runs through
 * it.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 震荡下压
    /// </summary>
    public class SkillView_1010 : SKillView
    {
        public SkillView_1010(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
        public override void SkillFire(List<SoliderBase> targets)
        {
        }
    }
}
