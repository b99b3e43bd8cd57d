/*
 * Aims at the first of the owner's CurEnmeys with no type filter, calling SetSkillCD(0f) before
 * passing it to SkillOwner.Skill.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 投掷短矛
    /// </summary>
    public class Skill_1019 : Skill
    {
        public Skill_1019(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1019 Skill Trigger");
                Model.SetSkillCD(0f);
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            // Only an empty CurEnmeys stops this skill; towers and dead entries at index 0 are
            // accepted.
            if (SkillOwner.CurEnmeys.Count > 0)
                SkillTargets.Add(SkillOwner.CurEnmeys[0]);
        }
    }
}
