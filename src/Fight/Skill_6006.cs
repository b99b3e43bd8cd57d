/*
 * SkillFire passes a non-empty SkillTargets to SkillOwner.Skill, but CheckFireTarget only clears
 * the list, so this class itself never supplies a target.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 变羊 尖塔位
    /// </summary>
    public class Skill_6006 : Skill
    {
        public Skill_6006(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("6006 Skill Trigger");
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            // Nothing is added after the clear, so SkillFire's Count check fails unless the list
            // is filled elsewhere.
            SkillTargets.Clear();
        }

        public override void SkillDone()
        {
            base.SkillDone();
        }
    }
}
