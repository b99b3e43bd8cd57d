/*
 * Picks the first of the owner's CurEnmeys with no type filter, calls SetSkillCD(0f) and passes it
 * to SkillOwner.Skill.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 飞龙冲
    /// </summary>
    public class Skill_1021 : Skill
    {
        public Skill_1021(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1021 Skill Trigger");
                Model.SetSkillCD(0f);
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            // Any non-empty CurEnmeys gives a target, towers included.
            if (SkillOwner.CurEnmeys.Count > 0)
                SkillTargets.Add(SkillOwner.CurEnmeys[0]);
        }
    }
}
