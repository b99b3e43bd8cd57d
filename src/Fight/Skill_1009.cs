/*
 * Fires on its own owner whenever that owner's Summoners list is empty, passing it to
 * SkillOwner.Skill without touching the cooldown.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 哥布林术士，你捏哥布林干嘛，打死它。召唤死亡哥布林
    /// </summary>
    public class Skill_1009 : Skill
    {
        public Skill_1009(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            // Needs a Solider_1009 owner; any other type makes the as cast null and this line
            // throw.
            if ((SkillOwner as Solider_1009).Summoners.Count <= 0)
                SkillTargets.Add(SkillOwner);
        }
    }
}
