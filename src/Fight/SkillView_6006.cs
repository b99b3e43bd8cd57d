/*
 * Skill view for 6006 whose SkillFire override has an empty body, so firing it does nothing and
 * the base behavior is skipped.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 变羊 尖塔位
    /// </summary>
    public class SkillView_6006 : SKillView
    {
        public SkillView_6006(SoliderBase owner, SkillV skillv) : base(owner, skillv)
        {

        }

        public override void SkillFire(List<SoliderBase> targets)
        {
        }
    }
}
