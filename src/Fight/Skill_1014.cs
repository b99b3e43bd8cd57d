/*
 * Targets the first of the owner's CurEnmeys when it can be attacked, towers included, and calls
 * SetSkillCD(0f) before passing it to SkillOwner.Skill.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 尸王，发射超远箭，墓园守护者
    /// </summary>
    public class Skill_1014 : Skill
    {
        public Skill_1014(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1014 Skill Trigger");
                Model.SetSkillCD(0f);
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            if (SkillOwner.CurEnmeys.Count > 0)
            {
                var enemy = SkillOwner.CurEnmeys[0];
                // There is no tower check here; CanBeAttack alone decides.
                if (enemy.CanBeAttack())
                    SkillTargets.Add(enemy);
            }
        }
    }
}
