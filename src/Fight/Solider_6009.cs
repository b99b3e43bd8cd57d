/*
 * Replaces this soldier's attack damage with a delayed strike. OnAttack and OnHit do nothing.
 * OnAttackStart adjusts hit speed when the front target changes, then schedules a one-shot timer
 * that strikes the first enemy at 70 percent against the listed ids and 100 otherwise. Both
 * BeKilled overloads cancel that timer.
 */
using System;
using DG.Tweening;
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 幽灵
    /// </summary>
    public class Solider_6009 : SoliderBase
    {
        /// <summary>
        /// Id of the latest timer: -1 before the first attack, and overwritten by each attack
        /// start.
        /// </summary>
        private int attackTimer = -1;
        private SoliderBase _curEnemy;
        public Solider_6009(SoliderModel model) : base(model)
        {
        }

        public override void OnAttack()
        {
        }

        public override void OnAttackStart()
        {
            base.OnAttackStart();
            // Expects at least one enemy when an attack starts.
            SoliderBase curEnemy = CurEnmeys[0];
            if ((_curEnemy == null) || (curEnemy != _curEnemy))
            {
                Model.AddHitSpeedCount = 0;
                Model.AddHitSpeedCount += 1;
                // The count is reset and then set to 1, so a base of 1000 gives (int)(1000 *
                // 100/110) = 909, above the floor of 500.
                Model.CurHitSpeed = (int)(Model.BaseHitSpeed * (100f/ (100 + Model.AddHitSpeedCount * 10)));
                Model.CurHitSpeed = Math.Max(Model.CurHitSpeed, (int)(Model.BaseHitSpeed / 2f));
                _curEnemy = curEnemy;
            }
            attackTimer = Trunk.TimerMgr.DoOnce(500, () =>
            {
                Trunk.TimerMgr.ClearTimer(attackTimer);
                if (CurEnmeys.Count > 0)
                {
                    // The target is read again when the timer fires, so it can differ from the one
                    // that started the attack.
                    SoliderBase target = CurEnmeys[0];
                    if (target == null || target.CanBeAttack() == false)
                        return;
                    var attackPrecent = 100;
                    if(target.Model.SoliderId == 1002 || target.Model.SoliderId == 1016 || target.Model.SoliderId == 1017 
                       || target.Model.SoliderId == 1019 || target.Model.SoliderId == 1021 || target.Model.SoliderId == 1024)
                        attackPrecent = 70;
                    target.BeAttack(this, target.View.BodyPoint.position, attackPrecent);
                }
            });
        }

        public override void OnHit()
        {
            
        }

        public override void OnUpdate()
        {

            if (CanWalk == false)
            {
                SearchEnemysNew(Model.HitDistance);
                if (CurEnmeys.Count > 0)
                {
                    StartAttackCallBack?.Invoke(this);
                }
            }
            base.OnUpdate();
        }

        public override void BeKilled(SoliderBase firer)
        {
            base.BeKilled(firer);
            // Cancelling here keeps a scheduled strike from landing after death.
            Trunk.TimerMgr.ClearTimer(this.attackTimer);
        }

        public override void BeKilled()
        {
            base.BeKilled();
            Trunk.TimerMgr.ClearTimer(this.attackTimer);
        }
    }
}
