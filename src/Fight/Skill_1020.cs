/*
 * Targets the first of the owner's CurEnmeys when it is not a tower, calls SetSkillCD(0f) and
 * hands it to SkillOwner.Skill.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 死亡长矛
    /// </summary>
    public class Skill_1020 : Skill
    {
        public Skill_1020(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1020 Skill Trigger");
                Model.SetSkillCD(0f);
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            // Only index 0 is checked; a tower there blocks the skill even if non-tower enemies
            // follow it.
            if (SkillOwner.CurEnmeys.Count > 0 && SkillOwner.CurEnmeys[0].SoldierType != ESoldierType.Camp)
                SkillTargets.Add(SkillOwner.CurEnmeys[0]);
        }
    }
}
