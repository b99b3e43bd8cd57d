/*
 * Picks the first of the owner's CurEnmeys, whatever its type, calls SetSkillCD(0f) and passes it
 * to SkillOwner.Skill.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 飞镖
    /// </summary>
    public class Skill_1018 : Skill
    {
        public Skill_1018(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1018 Skill Trigger");
                Model.SetSkillCD(0f);
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            // There is no state or tower check, so a dead or tower enemy at index 0 is still
            // taken.
            if (SkillOwner.CurEnmeys.Count > 0)
                SkillTargets.Add(SkillOwner.CurEnmeys[0]);
        }
    }
}
