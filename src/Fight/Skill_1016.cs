/*
 * Targets its own owner while that owner is alive and its AimEmemys list is not empty.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 血神，拿命来换吧
    /// </summary>
    public class Skill_1016 : Skill
    {
        public Skill_1016(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1016 Skill Trigger");
                SkillOwner.Skill(this, SkillTargets);
                // SetSkillCD(0f) runs after the SkillOwner.Skill call here rather than before it.
                Model.SetSkillCD(0f);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            if(SkillOwner.SoliderState != ESoliderState.Death && SkillOwner.AimEmemys.Count > 0)
                SkillTargets.Add(SkillOwner);
        }
    }
}
