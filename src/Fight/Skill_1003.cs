/*
 * Self-buff check: the owner targets itself only when SearchSoliderToSolider with range 6 returns
 * null and it does not already have buff 1003. Unlike the other skills, SkillFire here calls
 * SkillOwner.Skill without calling SetSkillCD.
 */
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 解散分手被动
    /// </summary>
    public class Skill_1003 : Skill
    {
        public Skill_1003(SoliderBase owner, int skillId) : base(owner, skillId)
        {
        }

        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count > 0)
            {
                Debug.Log("1003 Skill Trigger");
                SkillOwner.Skill(this, SkillTargets, null);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            // The GetBuff test keeps the skill from choosing the owner again while buff 1003 is
            // still on it.
            if (SkillOwner.SoliderCtrl.SearchSoliderToSolider(0,SkillOwner,6f,false) == null
                && !SkillOwner.SkillCtrl.GetBuff(1003))
            {
                SkillTargets.Add(SkillOwner);
            }
        }

        public override void SkillDone()
        {
            base.SkillDone();
        }
    }
}
