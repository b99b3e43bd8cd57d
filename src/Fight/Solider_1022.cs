/*
 * Runs a two-phase skill. On trigger, the effect is placed at the first target and, after 350 ms,
 * enemies within 2 units are hit. On complete, the soldier plays role_casting3, waits 0.5 s, then
 * moves for 0.5 s to the effect's position. On arrival it pools the effect, hits and knocks back
 * nearby non-boss enemies, queues role_casting4, and returns to Idle when that animation finishes.
 * skillObj links the two phases, so OnSkillComplete relies on OnSkillTrigger having run first.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine;
using Spine.Unity;
using Game;

namespace Fight
{
    /// <summary>
    /// 业火
    /// </summary>
    public class Solider_1022 : SoliderBase
    {
        /// <summary>
        /// Written in OnSkillTrigger and read in OnSkillComplete, both as the move target and as
        /// the object returned to the pool.
        /// </summary>
        GameObject skillObj;
        public bool isSkilling = false;
        Tween moveTween;
        public Solider_1022(SoliderModel model) : base(model)
        {
            //初始技能0秒CD
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(0.01f);
        }

        public override void OnSkillStart(Skill skill, List<SoliderBase> targets)
        {
        }

        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            // The target's position at trigger time is both where the effect sits and the centre
            // of the 2-unit hit.
            Vector3 centerPos = targets[0].View.transform.position;
            skillObj = EffectTool.Ins.Skill(this, targets[0], "Skill_1022Effect");
            skillObj.transform.position = centerPos;
            skillObj.transform.DOMove(centerPos, 0.5f).OnComplete(() =>
            {
            });
            Trunk.TimerMgr.DoOnce(350, () =>
            {
                for (int i = SoliderCtrl.OtherSoliderPool.Count - 1; i >= 0; i--)
                {
                    var target = SoliderCtrl.OtherSoliderPool[i];
                    if (target != null && target.SoliderState != ESoliderState.Death && target.CanBeAttack() && Vector2.Distance(target.View.transform.position, centerPos) < 2f)
                    {
                        target.BeAttack(this, target.View.BodyPoint.position);
                    }
                }
            });
        }

        public override void OnSkillComplete(Skill skill, List<SoliderBase> targets)
        {
            var enemy = targets[0];
            // The soldier moves to wherever the effect currently is, which is the first target's
            // position at trigger time.
            Vector3 endPos = skillObj.transform.position;
            View.Skeleton.AnimationState.SetAnimation(0, "role_casting3", false);
            // With SetDelay(0.5f), the move starts half a second after role_casting3 begins and
            // ends about one second after this call.
            moveTween = View.transform.DOMove(endPos, 0.5f).OnComplete(() =>
            {
                moveTween = null;
                Trunk.PoolMgr.PutObj(skillObj);
                for (int i = SoliderCtrl.OtherSoliderPool.Count - 1; i >= 0; i--)
                {
                    var target = SoliderCtrl.OtherSoliderPool[i];
                    // Distance is measured from this soldier's position after the move, so the hit
                    // is centred on where the soldier lands.
                    if (target != null && target.SoldierType != ESoldierType.Boss && target.SoliderState != ESoliderState.Death && View.GetDistance(target.View.transform) < 2f)
                    {
                        // The push points away from this soldier: if it stands left of the target,
                        // the target is pushed right.
                        Vector3 dir = View.transform.position.x < target.View.transform.position.x ? Vector3.right : Vector3.left;
                        target.BeAttack(this, target.View.BodyPoint.position, skill.Model.SkillCurrentValue);
                        if (target.SoldierType != ESoldierType.Boss && target.CanBeKnockback())
                        {
                            //ctrl
                            target.StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[] { ECtrlType.KnockBack, dir });
                        }
                    }
                }
                View.Skeleton.AnimationState.AddAnimation(0, "role_casting4", false, 0f);
                // Removing the handler before adding it keeps exactly one subscription however
                // many times the skill completes.
                View.Skeleton.AnimationState.Complete -= _onAttackComplete;
                View.Skeleton.AnimationState.Complete += _onAttackComplete;
            }).SetDelay(0.5f);

        }
        void _onAttackComplete(TrackEntry trackEntry)
        {
            // Complete fires for every animation on this state, so only role_casting4 ending
            // switches to Idle.
            if (trackEntry.Animation.Name.CompareTo("role_casting4") == 0)
            {
                //休闲状态
                StateCtrl.SwitchState(ESoliderState.Idle);
            }
        }

        public override void BeKilled()
        {
            if (moveTween != null)
            {
                // Killing without completing skips the arrival hit, the knockback and the
                // role_casting4 queue.
                moveTween.Kill();
            }
            base.BeKilled();
        }
    }
}
