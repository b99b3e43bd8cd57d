/*
 * The skill is a chained combo of up to five strikes on the first target. Each strike plays the
 * skill animation, shows an impact effect, deals skill value plus 100 and briefly stuns non-boss
 * targets. A 500 ms timer then starts the next strike. The chain ends after five strikes, when the
 * target dies, or when this soldier dies or is controlled, and then returns it to idle if it can.
 * SkillCompleteChange returns false and OnSkillComplete is empty, so the combo itself decides when
 * the skill state ends.
 */
using System;
using System.Collections.Generic;
using Game;
using UnityEngine;
using UnityEngine.Events;

namespace Fight
{
    //法师
    public class Solider_1015:SoliderBase
    {
        private int _skillCount = 0;
        private bool canChangeState = true;
        /// <summary>
        /// Id of the pending next-strike timer, cleared in BeKilled so no strike runs after death.
        /// </summary>
        private int _skillAttackTimer = -1;

        public Solider_1015(SoliderModel model) : base(model)
        {
        }
        
        public override void OnSkillStart(Skill skill, List<SoliderBase> targets)
        {
            base.OnSkillStart(skill, targets);
        }

        protected override bool SkillCompleteChange()
        {
            return false;
        }

        public override bool CanChangeState()
        {
            return canChangeState;
        }

        public override void OnAttack()
        {
            if (CurEnmeys.Count > 0)
            {
                var enemy = CurEnmeys[0];
                var effect = enemy.View.TriggerEffect("Solider1015_Attack", "role_attack_baodian",
                    FightManager.Instance.UpEffectCont,
                    true, false, false);
                // Each new effect moves 0.001 closer in z per existing child of the container, so
                // later effects draw in front of earlier ones.
                effect.transform.position = enemy.View.BodyPoint.position -
                                            new Vector3(0, 0, FightManager.Instance.UpEffectCont.childCount * 0.001f);
            }
           
            base.OnAttack();
        }

        public override void Skill(Skill skill, List<SoliderBase> targets, Action callBack)
        {
            this.View.CreateTalk = false;
            _skillCount = 0;
            // The strike value is SkillCurrentValue + 100: a value of 50 gives 150 per strike. The
            // counter starts at 0.
            _skillAttack(targets[0], _skillCount, () =>
                {
                    if (SoliderState != ESoliderState.Death && SoliderState != ESoliderState.BeCtrl)
                    {
                        StateCtrl.SwitchState(ESoliderState.Idle);
                    }
                },
                skill.Model.SkillCurrentValue + 100);
        }

        private void _skillAttack(SoliderBase enemy, int counter, Action completeCallBack, int extraValue)
        {
            // Counters 0 through 4 strike, five in total.
            if (counter < 5 && enemy.SoliderState != ESoliderState.Death)
            {
                View.Skill(null, () =>
                {
                    if (enemy != null)
                    {
                        var effect = enemy.View.TriggerEffect("Solider1015_Attack", "role_casting_baodian",
                            FightManager.Instance.UpEffectCont,
                            true, false, false);
                        effect.transform.position = enemy.View.BodyPoint.position -
                                                    new Vector3(0, 0, FightManager.Instance.UpEffectCont.childCount * 0.001f);
                    }

                    // The impact effect still shows when the target cannot be attacked; only the
                    // damage and stun are skipped.
                    if (!enemy.CanBeAttack())
                    {
                        return;
                    }
                    enemy.BeAttack(this, enemy.View.BodyPoint.position, extraValue);
                    if (enemy.SoldierType != ESoldierType.Boss && enemy.SoliderState != ESoliderState.Death)
                    {
                        // Bosses are never stunned, and others get a short 0.45 stun after each
                        // strike.
                        enemy.StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[] { ECtrlType.Giddy, 0.45f });
                    }
                }, () =>
                {
                    
                });
                // The next strike is scheduled on a fixed 500 ms, independent of the animation's
                // callbacks.
                _skillAttackTimer = Trunk.TimerMgr.DoOnce(500, () =>
                {
                    Trunk.TimerMgr.ClearTimer(_skillAttackTimer);
                    // The chain continues only while this soldier is neither dead nor controlled.
                    if (SoliderState != ESoliderState.Death && SoliderState != ESoliderState.BeCtrl)
                    {
                        _skillAttack(enemy,++counter,completeCallBack, extraValue);
                    }
                    else
                    {
                        // The completion callback checks the state again, so a dead or controlled
                        // soldier is not switched to idle here.
                        completeCallBack?.Invoke();
                    }
                });
            }
            else if(counter >= 5 || enemy.SoliderState == ESoliderState.Death)
            {
                completeCallBack?.Invoke();
            }
        }
        
        public override void OnSkillComplete(Skill skill, List<SoliderBase> targets)
        {
           
        }

        /// <summary>
        /// Clearing the strike timer stops the chain from going on after death.
        /// </summary>
        public override void BeKilled()
        {
            Trunk.TimerMgr.ClearTimer(_skillAttackTimer);
            base.BeKilled();
        }
    }
}
