/*
 * Skill view for 1007 with an empty SkillFire override, so firing it plays nothing and skips the
 * base behavior.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 突袭 骑兵重创对方
    /// </summary>
    public class SkillView_1007 : SKillView
    {
        public SkillView_1007(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
        public override void SkillFire(List<SoliderBase> targets)
        {
        }
    }
}
