/*
 * Targets its own owner, calling SetSkillCD(0f) before passing it to SkillOwner.Skill.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 吾将签下不平等条约
    /// </summary>
    public class Skill_1024 : Skill
    {
        public Skill_1024(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1024 Skill Trigger");
                Model.SetSkillCD(0f);
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            // The owner must be alive, not in the BeCtrl state, and have at least one entry in
            // CurEnmeys.
            if (SkillOwner.SoliderState != ESoliderState.Death && SkillOwner.SoliderState != ESoliderState.BeCtrl && SkillOwner.CurEnmeys.Count > 0)
                SkillTargets.Add(SkillOwner);
        }
    }
}
