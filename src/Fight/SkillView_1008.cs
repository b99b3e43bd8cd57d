/*
 * Skill view for 1008 with an empty SkillFire override, so firing it plays nothing and skips the
 * base behavior.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 冲锋！你死了？
    /// </summary>
    public class SkillView_1008 : SKillView
    {
        public SkillView_1008(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
        public override void SkillFire(List<SoliderBase> targets)
        {
        }
    }
}
