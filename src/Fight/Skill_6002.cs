/*
 * Fires only at summoned units. The first of the owner's CurEnmeys becomes the target when its
 * SoldierType is Summon; SetSkillCD(0f) then runs and SkillOwner.Skill receives it.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 召唤者：捆绑
    /// </summary>
    public class Skill_6002 : Skill
    {
        public Skill_6002(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("6002 Skill Trigger");
                Model.SetSkillCD(0f);
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            // Any other type at index 0 leaves the list empty, and later enemies are not checked.
            if (SkillOwner.CurEnmeys.Count > 0 && SkillOwner.CurEnmeys[0].SoldierType == ESoldierType.Summon)
                SkillTargets.Add(SkillOwner.CurEnmeys[0]);
        }

        /// <summary>
        /// Only forwards to the base SkillDone.
        /// </summary>
        public override void SkillDone()
        {
            base.SkillDone();
        }
    }
}
