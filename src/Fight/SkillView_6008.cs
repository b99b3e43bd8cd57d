/*
 * Skill view for 6008 whose SkillFire override has an empty body, so firing it does nothing and
 * the base behavior is skipped.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 波塞冬之矛 武器厅
    /// </summary>
    public class SkillView_6008 : SKillView
    {
        public SkillView_6008(SoliderBase owner, SkillV skillv) : base(owner, skillv)
        {

        }

        public override void SkillFire(List<SoliderBase> targets)
        {
        }
    }
}
