/*
 * Runs its own per-frame loop for this melee soldier and switches to a buffed attack animation.
 * Skill sets isBuffer when SoliderCtrl.SearchSoliderToSolider(0, this, 6, false) finds nothing.
 * Each Attack first calls TryRemoveBuffer, which removes buff 1003 and clears the flag once that
 * same search finds a unit. Attack then uses role_attack2 while the flag holds and role_attack
 * otherwise.
 */
using Game.UI;
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 小小战斧士
    /// </summary>
    public class Solider_1003 : SoliderBase
    {
        bool isBuffer;
        public Solider_1003(SoliderModel model) : base(model)
        {
        }

        private void TryRemoveBuffer(int bufferId)
        {
            if (SoliderCtrl.SearchSoliderToSolider(0, this, 6, false) != null)
            {
                SkillCtrl.RemoveBuff(bufferId);
                isBuffer = false;
            }
        }

        /// <summary>
        /// The dis argument is ignored; the range passed is 999 after pathfinding reaches its
        /// target and Model.HitDistance otherwise.
        /// </summary>
        public override void SearchEnemys(float dis = 2)
        {
            if (View.Pathfinding != null && View.Pathfinding.currentState == SideScrollerPathfinding.PathfindingState.TargetReached)
            {
                SoliderCtrl.SearchEnemy(1, this, 999, 0, 1);
            }
            else
            {
                SoliderCtrl.SearchEnemy(1, this, Model.HitDistance, 0, 1);
            }
        }

        public override void Attack()
        {
            // With no enemy, Attack returns before touching the buff or the animation, so
            // base.Attack never runs without a target.
            if (CurEnmeys.Count <= 0)
                return;
            TryRemoveBuffer(1003);
            View.AttackAniName = isBuffer ? "role_attack2" : "role_attack";
            base.Attack();
        }
        public override void OnUpdate()
        {
            // Dead or hit-back units skip everything this frame, including StateCtrl.OnUpdate;
            // controlled units only advance their current state.
            if (SoliderState == ESoliderState.Death || SoliderState == ESoliderState.HitBack)
                return;

            if (SoliderState == ESoliderState.BeCtrl)
            {
                StateCtrl.OnUpdate();
                return;
            }

            //逻辑自身技能状态机
            SkillCtrl.OnUpdate();

            //如果带有技能攻击的话，解析释放技能
            if (SkillCtrl.CurrentSkill != null && SkillCtrl.CurrentSkill.SkillState == ESkillState.ReadyFire)
            {
                //播放攻击动画
                if (SoliderState != ESoliderState.Skill)
                    StateCtrl.SwitchState(ESoliderState.Skill);

                // The Skill state is entered once; later frames that still find the skill
                // ReadyFire only call SkillFire.
                SkillCtrl.CurrentSkill.SkillFire();
            }

            //如果没有在释放技能，进入原有逻辑
            if (SkillCtrl.CurrentSkill == null && CanChangeState())
            {
                // This method does not search again during an attack, so the attack keeps the
                // targets it started with.
                if (SoliderState != ESoliderState.Attack)
                    SearchEnemys(2);

                if (CurEnmeys.Count > 0)
                {
                    if (SoliderState != ESoliderState.Attack)
                    {
                        StateCtrl.SwitchState(ESoliderState.Attack);
                    }
                }
                else
                {
                    if (SoliderState != ESoliderState.Walk)
                    {
                        StateCtrl.SwitchState(ESoliderState.Walk);
                    }
                }
            }
            //单位运转
            StateCtrl.OnUpdate();
        }

        public override void Skill(Skill skill, List<SoliderBase> targets, System.Action callBack)
        {
            base.Skill(skill, targets, callBack);
            // This check runs after base.Skill, so the search sees the state the skill left
            // behind.
            if (SoliderCtrl.SearchSoliderToSolider(0, this, 6, false) == null)
            {
                isBuffer = true;
            }
        }
    }
}
