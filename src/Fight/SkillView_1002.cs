/*
 * Wraps SKillView for skill 1002. Its SkillFire override has an empty body, so calling SkillFire
 * on this view does nothing.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 暴怒，此技能已废弃
    /// </summary>
    public class SkillView_1002 : SKillView
    {
        public SkillView_1002(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
        public override void SkillFire(List<SoliderBase> targets)
        {

        }
    }
}
