/*
 * Aims at the sturdiest reachable foe. Once the owner has any CurEnmeys, CheckFireTarget scans
 * SoliderCtrl.OtherSoliderPool for the living, attackable soldier with the largest CurMaxBlood
 * within distance 3. SkillFire calls SetSkillCD(0f) before passing it to SkillOwner.Skill.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 弓箭大师
    /// </summary>
    public class Skill_1022 : Skill
    {
        public Skill_1022(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1022 Skill Trigger");
                Model.SetSkillCD(0f);
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            // CurEnmeys only gates the scan; the chosen soldier need not be in it.
            if (SkillOwner.CurEnmeys.Count > 0)
            {
                SoliderBase targetSolider = null;
                float distance = 3f;
                int maxBlood = 0;
                for (int i = 0; i < SkillOwner.SoliderCtrl.OtherSoliderPool.Count; i++)
                {
                    var s = SkillOwner.SoliderCtrl.OtherSoliderPool[i];
                    // The strict > keeps the first on a tie and skips anyone with max blood 0.
                    // With max blood 200 at distance 2.5 and 500 at 3.5, the 200 is chosen.
                    if (s != null && SkillOwner.View.GetDistance(s.View.transform) <= distance
                        && s.CanBeAttack() && s.SoliderState != ESoliderState.Death && s.Model.CurMaxBlood > maxBlood)
                    {
                        targetSolider = s;
                        maxBlood = targetSolider.Model.CurMaxBlood;
                    }
                }
                if(targetSolider!=null)
                    SkillTargets.Add(targetSolider);
            }
        }
    }
}
