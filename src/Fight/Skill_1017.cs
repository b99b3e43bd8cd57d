/*
 * Picks the first of the owner's CurEnmeys unless it is a tower, calls SetSkillCD(0f) and passes
 * it to SkillOwner.Skill.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 复仇，死亡大精灵
    /// </summary>
    public class Skill_1017 : Skill
    {
        public Skill_1017(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1017 Skill Trigger");
                Model.SetSkillCD(0f);
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            // A tower in first place leaves the list empty, so SkillFire skips even if other
            // enemies are present.
            if (SkillOwner.CurEnmeys.Count > 0 && SkillOwner.CurEnmeys[0].SoldierType != ESoldierType.Camp)
                SkillTargets.Add(SkillOwner.CurEnmeys[0]);
        }
    }
}
