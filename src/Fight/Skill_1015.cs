/*
 * Targets the first of the owner's CurEnmeys when it can be attacked and is not a tower, then
 * passes it to SkillOwner.Skill; the cooldown is left untouched.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 死神，发射超远距离的死之触碰
    /// </summary>
    public class Skill_1015 : Skill
    {
        public Skill_1015(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1015 Skill Trigger");
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            if (SkillOwner.CurEnmeys.Count > 0)
            {
                var enemy = SkillOwner.CurEnmeys[0];
                // If the first enemy fails either test the list stays empty; later enemies are not
                // tried.
                if (enemy.CanBeAttack() && enemy.SoldierType!= ESoldierType.Camp)
                    SkillTargets.Add(enemy);
            }
        }
    }
}
