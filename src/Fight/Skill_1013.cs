/*
 * Chooses the most injured ally close to the owner. CheckFireTarget scans SelfSoliderPool for the
 * lowest current-to-max blood ratio. SkillFire calls SetSkillCD with the model's own SkillCD
 * before passing the target to SkillOwner.Skill.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 牧师的祈祷：治疗兵种中血量最低的一个兵种
    /// </summary>
    public class Skill_1013 : Skill
    {
        public Skill_1013(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1013 Skill Trigger");
                Model.SetSkillCD(Model.SkillCD);
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            List<SoliderBase> targets = SkillOwner.SoliderCtrl.SelfSoliderPool;
            if (targets.Count>0)
            {
                SoliderBase targetSolider = null;
                // Starting at 1 with a strict < means soldiers at full blood are never chosen and,
                // on a tie, the earlier one stays; 40/100 (0.4) beats 30/50 (0.6).
                float minBloodRatio = 1f;
                for (int i = 0; i < targets.Count; i++)
                {
                    var s = targets[i];
                    float bloodRatio = (float)(s.Model.CurBlood) / s.Model.CurMaxBlood;
                    // Only soldiers within distance 1 of the owner count.
                    if (bloodRatio< minBloodRatio && SkillOwner.View.GetDistance(s.View.transform) <1f)
                    {
                        targetSolider = s;
                        minBloodRatio = bloodRatio;
                    }
                }
                if (targetSolider!=null)
                {
                    SkillTargets.Add(targetSolider);
                }
            }
        }

        public override void SkillTrigger(List<SoliderBase> soliders)
        {
        }
    }
}
