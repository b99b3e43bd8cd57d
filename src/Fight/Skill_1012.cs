/*
 * Delivers a delayed area blow around the first of the owner's CurEnmeys. SkillTrigger plays the
 * effect, then schedules a one-shot timer whose key is registered with FightMgr under the owner's
 * ID. When the timer fires it unregisters the key and hits each living soldier of the opposing
 * camp standing near that first target.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 武僧霸下，下压向下
    /// </summary>
    public class Skill_1012 : Skill
    {
        public Skill_1012(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }
         
        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count>0)
            {
                Debug.Log("1012 Skill Trigger");
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            if (SkillOwner.CurEnmeys.Count > 0)
                SkillTargets.Add(SkillOwner.CurEnmeys[0]);
        }

        public override void SkillTrigger(List<SoliderBase> soliders)
        {
            EffectTool.Ins.Skill(SkillOwner, soliders[0], "Skill_" + Model.SkillId + "Effect");
            var enemy = soliders[0];
            // 延时执行逻辑
            int timerkey = -1;
            // timerkey is captured as a variable, so the callback unregisters the key DoOnce
            // returned, provided it runs after that return.
            timerkey = Trunk.TimerMgr.DoOnce(300, () =>
            {
                SkillOwner.View.FightMgr.RemoveHitTimerKey(SkillOwner.Model.ID, timerkey);
                List<SoliderBase> targets = SkillOwner.View.CampType == ECampType.Blue ? SkillOwner.View.FightMgr.CampCtrl.RedCamp.SoliderCtrl.SelfSoliderPool :
               SkillOwner.View.FightMgr.CampCtrl.BlueCamp.SoliderCtrl.SelfSoliderPool;
                for (int i = 0; i < targets.Count; i++)
                {
                    var solider = targets[i];
                    // Range is measured on x from the first target's position, even if that target
                    // has died. With the target at x = 5, a soldier at 6.5 is hit (1.5 ≤ 2) and
                    // one at 7.5 is not.
                    if (solider.SoliderState != ESoliderState.Death && Mathf.Abs(enemy.View.transform.position.x - solider.View.transform.position.x) <= 2f)
                    {
                        // Damage is a fixed 100, not the skill value.
                        solider.BeAttack(SkillOwner, solider.View.BodyPoint.position, 100);
                        if (solider.Model.CurBlood <= 0)
                        {
                            solider.BeKilled();
                            // Killed soldiers are also removed from the owner's CurEnmeys, so the
                            // next CheckFireTarget cannot pick them.
                            SkillOwner.CurEnmeys.Remove(solider);
                        }
                    }
                }
            });
            SkillOwner.View.FightMgr.AddHitTimerKey(SkillOwner.Model.ID, timerkey);
        }
    }
}
