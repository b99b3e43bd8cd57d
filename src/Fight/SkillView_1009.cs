/*
 * Skill view for 1009 with an empty SkillFire override, so firing it plays nothing and skips the
 * base behavior.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 幼年哥布林告诉你们，有高达
    /// </summary>
    public class SkillView_1009 : SKillView
    {
        public SkillView_1009(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
        public override void SkillFire(List<SoliderBase> targets)
        {
        }
    }
}
