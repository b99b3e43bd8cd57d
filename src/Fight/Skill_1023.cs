/*
 * Aims at the sturdiest reachable foe. Once the owner has any CurEnmeys, CheckFireTarget scans
 * SoliderCtrl.OtherSoliderPool for the living, attackable soldier with the largest CurMaxBlood
 * within distance 3.5. SkillFire calls SetSkillCD(0f) before passing it to SkillOwner.Skill.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 黎明弓箭手
    /// </summary>
    public class Skill_1023 : Skill
    {
        public Skill_1023(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1023 Skill Trigger");
                Model.SetSkillCD(0f);
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            if (SkillOwner.CurEnmeys.Count > 0)
            {
                SoliderBase targetSolider = null;
                float distance = 2.5f;
                int maxBlood = 0;
                for (int i = 0; i < SkillOwner.SoliderCtrl.OtherSoliderPool.Count; i++)
                {
                    var s = SkillOwner.SoliderCtrl.OtherSoliderPool[i];
                    // The limit is distance + 1, that is 3.5: a soldier at 3.2 qualifies and one
                    // at 3.6 does not.
                    if (s != null && SkillOwner.View.GetDistance(s.View.transform) <= distance+1f
                        && s.CanBeAttack() && s.SoliderState != ESoliderState.Death && s.Model.CurMaxBlood > maxBlood)
                    {
                        targetSolider = s;
                        maxBlood = targetSolider.Model.CurMaxBlood;
                    }
                }
                if (targetSolider != null)
                    SkillTargets.Add(targetSolider);
            }
        }
    }
}
