/*
 * Fires on the owner itself whenever AimEmemys is non-empty. CheckFireTarget rebuilds SkillTargets
 * from scratch on each call, and SkillFire calls SetSkillCD(0) before SkillOwner.Skill.
 */
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 蛮族主动
    /// </summary>
    public class Skill_1004 : Skill
    {
        public Skill_1004(SoliderBase owner, int skillId) : base(owner, skillId)
        {
        }

        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count > 0)
            {
                Debug.Log("1004 Skill Trigger");
                Model.SetSkillCD(0);
                SkillOwner.Skill(this, SkillTargets, null);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            if (SkillOwner.AimEmemys.Count > 0)
            {
                // Only the owner goes into SkillTargets, so the enemies in AimEmemys serve only as
                // the trigger condition.
                SkillTargets.Add(SkillOwner);
            }
        }

        public override void SkillDone()
        {
            base.SkillDone();
        }
    }
}
