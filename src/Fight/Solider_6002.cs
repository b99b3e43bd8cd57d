/*
 * A unit that stays put, searching within Model.HitDistance each update and raising
 * StartAttackCallBack, until an attack on it sets CanWalk. A skill cast lands a delayed hit on the
 * first target, shakes the camera and may knock that target back. Its first skill's cooldown is
 * set to 0.01 at construction.
 */
using System.Collections.Generic;
using Game;
using UnityEngine;

namespace Fight
{
    public class Solider_6002 : SoliderBase
    {
        public Solider_6002(SoliderModel model) : base(model)
        {
            // Requires at least one owned skill once the base constructor has run.
            SkillCtrl.OwnSkills[0].Model.SetSkillCD( 0.01f);
        }

        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            
            base.OnSkillTrigger(skill, targets);
        }

        public override void BeAttack(SoliderBase solider, Vector2 hitPoint , int attackPrecent = 100)
        {
            // Always passes 100, whatever attackPrecent the caller gave.
            base.BeAttack(solider, hitPoint , 100);
            if (!CanWalk)
            {
                CanWalk = true;
            }
        }

        
        int _skillTimer;

        public override void OnSkillStart(Skill skill, List<SoliderBase> targets)
        {
            if (targets.Count > 0)
            {
                var enemy = targets[0];
                // Only the first target is hit, after the 1800 timer, and only if it isn't dead by
                // then; BeKilled clears this timer.
                _skillTimer = Trunk.TimerMgr.DoOnce(1800, () =>
                {
                    Trunk.TimerMgr.ClearTimer(_skillTimer);

                    CameraCtrl.Instance.ShakeCamera(0.5f, 0.1f , 5 , 30);
                    if (enemy.SoliderState != ESoliderState.Death)
                    {
                        enemy.BeAttack(this , enemy.View.BodyPoint.position, 100);
                        // Random.Range with ints excludes 100, so values 0 to 99 are drawn and 21
                        // of them pass, giving a 21% chance.
                        if (enemy.CanBeKnockback() && Random.Range(0 , 100) <= 20)
                        {
                            enemy.StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[]
                            {
                                ECtrlType.KnockBack, Vector3.left
                            });
                        }
                    }
                });
            }
        }

        public override void OnUpdate()
        {
            if (!CanWalk)
            {
                SearchEnemysNew(Model.HitDistance);
                if (CurEnmeys.Count > 0)
                {
                    StartAttackCallBack?.Invoke(this);
                }
            }
            base.OnUpdate();
        }

        public override void OnSkillComplete(Skill skill, List<SoliderBase> targets)
        {
            // Replaces the base completion entirely and just returns to Idle.
            StateCtrl.SwitchState(ESoliderState.Idle);
        }

        public override void BeKilled(SoliderBase firer)
        {
            base.BeKilled(firer);
            Trunk.TimerMgr.ClearTimer(_skillTimer);
        }
    }
}
