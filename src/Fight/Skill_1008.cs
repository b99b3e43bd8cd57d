/*
 * Fires on its own owner while that owner has no summons left, calling SetSkillCD(0f) just before
 * handing the owner to SkillOwner.Skill.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 冲锋！你死了？
    /// </summary>
    public class Skill_1008 : Skill
    {
        public Skill_1008(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Model.SetSkillCD(0f);
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            // The owner must be a Solider_1008; otherwise the as cast yields null and reading
            // Summoners throws.
            if ((SkillOwner as Solider_1008).Summoners.Count <= 0)
                SkillTargets.Add(SkillOwner);
        }
    }
}
