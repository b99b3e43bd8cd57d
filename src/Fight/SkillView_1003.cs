/*
 * Skill view for 1003 whose SkillFire override is empty, so no base SkillFire logic runs for it.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 喋血之剑
    /// </summary>
    public class SkillView_1003 : SKillView
    {
        public SkillView_1003(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
        public override void SkillFire(List<SoliderBase> targets)
        {
        }
    }
}
