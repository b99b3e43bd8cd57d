/*
 * Takes the first entry of the owner's CurEnmeys as its single target and, when there is one,
 * passes it to SkillOwner.Skill; no trigger logic is overridden.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 震荡下压，对一定范围造成范围打击伤害
    /// </summary>
    public class Skill_1010 : Skill
    {
        public Skill_1010(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1010 Skill Trigger");
                SkillOwner.Skill(this, SkillTargets);
            }
        }
       
        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            // Towers are never targeted. If the first enemy is a tower the list stays empty rather
            // than falling back to the next enemy.
            if (SkillOwner.CurEnmeys.Count > 0 && SkillOwner.CurEnmeys[0].SoldierType != ESoldierType.Camp)
                SkillTargets.Add(SkillOwner.CurEnmeys[0]);
        }
    }
}
