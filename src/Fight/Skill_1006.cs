/*
 * Damages every soldier of the opposing camp near a single non-tower enemy, again and again on a
 * timer. CheckFireTarget keeps only the first of CurEnmeys. SkillTrigger plays the effect on that
 * enemy and starts a looping timer whose key is registered with FightMgr under the owner's ID.
 * Each tick then scans the opposing camp's pool.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 裂波，横冲直撞
    /// </summary>
    public class Skill_1006 : Skill
    {
        public Skill_1006(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1006 Skill Trigger");
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            if (SkillOwner.CurEnmeys.Count > 0 && SkillOwner.CurEnmeys[0].SoldierType != ESoldierType.Camp)
                SkillTargets.Add(SkillOwner.CurEnmeys[0]);
        }

        public override void SkillTrigger(List<SoliderBase> soliders)
        {
            EffectTool.Ins.Skill(SkillOwner, soliders[0], "Skill_" + Model.SkillId + "Effect");
            var enemy = soliders[0];
            int timerkey = -1;
            int count = 0;
            // The callback captures timerkey as a variable, so when it runs after DoLoop has
            // returned it removes the real key, not -1. From the third tick on it asks FightMgr to
            // drop that key, but the hit pass below still runs on that tick.
            timerkey = Trunk.TimerMgr.DoLoop(300, () =>
            {
                count++;
                if (count>=3)
                {
                    SkillOwner.View.FightMgr.RemoveHitTimerKey(SkillOwner.Model.ID, timerkey);
                }
                // A Blue owner hits the red camp's pool; any other camp hits the blue pool.
                List<SoliderBase> targets = SkillOwner.View.CampType == ECampType.Blue ? SkillOwner.View.FightMgr.CampCtrl.RedCamp.SoliderCtrl.SelfSoliderPool :
               SkillOwner.View.FightMgr.CampCtrl.BlueCamp.SoliderCtrl.SelfSoliderPool;
                for (int i = 0; i < targets.Count; i++)
                {
                    var solider = targets[i];
                    // Range is measured against the first target's x position, within 3 units
                    // either way, and needs that first target to be alive.
                    if(enemy.SoliderState != ESoliderState.Death && Mathf.Abs(enemy.View.transform.position.x- solider.View.transform.position.x)<=3f)
                    {
                        // Each hit is a third of the skill value rounded up: a value of 50 gives
                        // 50 × 0.33 = 16.5, dealt as 17.
                        solider.BeAttack(SkillOwner, solider.View.BodyPoint.position, Mathf.CeilToInt(Model.SkillCurrentValue * 0.33f));
                        if (solider.Model.CurBlood <= 0)
                        {
                            solider.BeKilled();
                        }
                    }
                }
            });
            SkillOwner.View.FightMgr.AddHitTimerKey(SkillOwner.Model.ID, timerkey);
        }
    }
}
