/*
 * Targets its own owner rather than an enemy. SkillOwner.Skill receives the owner itself whenever
 * the owner is alive and has at least one entry in CurEnmeys.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 炸弹！一定范围内所有士兵受击,自爆炸死
    /// </summary>
    public class Skill_1011 : Skill
    {
        public Skill_1011(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1011 Skill Trigger");
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            if (SkillOwner.SoliderState != ESoliderState.Death && SkillOwner.CurEnmeys.Count > 0)
                SkillTargets.Add(SkillOwner);
        }

        /// <summary>
        /// Adds nothing to the base SkillDone; it only forwards the call.
        /// </summary>
        public override void SkillDone()
        {
            base.SkillDone();
        }
    }
}
