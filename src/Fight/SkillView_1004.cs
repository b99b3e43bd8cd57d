/*
 * Skill view for 1004 whose SkillFire override is empty, so no base SkillFire logic runs for it.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 长槊 投掷
    /// </summary>
    public class SkillView_1004 : SKillView
    {
        public SkillView_1004(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
        public override void SkillFire(List<SoliderBase> targets)
        {
        }
    }
}
