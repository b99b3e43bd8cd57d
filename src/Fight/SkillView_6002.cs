/*
 * Skill view for 6002 whose SkillFire override has an empty body, so firing it does nothing and
 * the base behavior is skipped.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 召唤者的技能显示
    /// </summary>
    public class SkillView_6002 : SKillView
    {
        public SkillView_6002(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
        public override void SkillFire(List<SoliderBase> targets)
        {
        }
    }
}
