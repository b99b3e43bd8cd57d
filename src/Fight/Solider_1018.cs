/*
 * The skill turns the next seven normal attacks into a combo counted by skillAttackCounter.
 * Attacks one to six play casting and shrink the hit speed value step by step. The seventh plays
 * casting2, restores base hit speed, and its hit damages every enemy within 3 units ahead. On that
 * seventh attack, level 5 heals 5% of max blood. Level 10 then dashes at the first enemy with
 * casting3 and knocks back nearby non-bosses. Level 15, with fewer than three summons, plays
 * casting4 and summons a 1018 copy. The counter goes back to -1 once the seventh attack completes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Game;
using Spine;
using UnityEngine;

namespace Fight
{
    //召唤师
    public class Solider_1018:SoliderBase
    {
         /// <summary>
         /// -1 means no combo. Values 1 to 6 count casting attacks, and 7 marks the final attack in
         /// progress.
         /// </summary>
         private int skillAttackCounter = -1;
        /// <summary>
        /// Held until the matching spine animation completes, then invoked once and cleared.
        /// </summary>
        private Action skillstate3Complete;
        private Action skillstate4Complete;

        /// <summary>
        /// Summoned copies, each removing itself on death. Count must be below 3 for another
        /// summon.
        /// </summary>
        public List<SoliderBase> Summoners = new List<SoliderBase>();

        private int _knockbackTimer = -1;

        public Solider_1018(SoliderModel model) : base(model)
        {
            skillAttackCounter = -1;
            // This guard keeps a model without skills from failing here.
            if(SkillCtrl.OwnSkills != null && SkillCtrl.OwnSkills.Count > 0)
            {
                SkillCtrl.OwnSkills[0].Model.SetSkillCD(0.01f);
            }
        }

        public override void Skill(Skill skill, List<SoliderBase> targets, Action callBack)
        {
            // A skill arriving mid-combo is ignored; the combo restarts only when the counter is
            // -1.
            if (skillAttackCounter == -1)
            {
                skillAttackCounter = 0;
                StateCtrl.SwitchState(ESoliderState.Idle);
            }
        }

        public override void Attack()
        {
            if (skillAttackCounter >= 0 && skillAttackCounter < 6)
            {
                View.AttackAniName = "role_casting";
                skillAttackCounter++;
                // Each step multiplies by 100/(100+10n), rounded up, and compounds. From 100: n=1
                // gives ceil(90.9)=91, n=2 gives ceil(75.8)=76.
                Model.CurHitSpeed = Mathf.CeilToInt(Model.CurHitSpeed * (100f / (skillAttackCounter * 10 + 100)));
            }
            else if (skillAttackCounter == 6)
            {
                View.AttackAniName = "role_casting2";
                skillAttackCounter++;
                // The seventh attack restores base speed, undoing the compounded reductions.
                Model.CurHitSpeed = Model.BaseHitSpeed;
            }
            else
            {
                View.AttackAniName = "role_attack";
            }
            base.Attack();
        }

        public override void OnAttack()
        {
            // The counter reads 7 only during the final attack, because Attack incremented it from
            // 6.
            if (Model.SoliderLv >= 5 && skillAttackCounter == 7)
            {
                SkillState2();
            }
            base.OnAttack();
        }

        public override void OnAttackStart()
        {
            base.OnAttackStart();
        }

        public override void OnAttackComplete()
        {
            if (skillAttackCounter == 7)
            {
                if (Model.SoliderLv >= 10 && SoliderState != ESoliderState.Death)
                {
                    // The Skill state covers the dash. The summon check below requires the soldier
                    // still to be in it.
                    StateCtrl.SwitchState(ESoliderState.Skill);
                    SkillState3(() =>
                    {
                        // The summon happens only if the soldier was not killed or controlled
                        // during casting3 and fewer than 3 summons are alive.
                        if (Model.SoliderLv >= 15 && SoliderState == ESoliderState.Skill && Summoners.Count < 3)
                        {
                            SkillState4(() => { StateCtrl.SwitchState(ESoliderState.Idle); });
                        }
                        else
                        {
                            // CurrentSkill is cleared only in this branch; the summon branch goes
                            // straight to idle.
                            SkillCtrl.CurrentSkill = null;
                            StateCtrl.SwitchState(ESoliderState.Idle);
                        }
                    });
                }
                else
                {
                    StateCtrl.SwitchState(ESoliderState.Idle);
                }
                // The reset happens at once, before casting3 finishes. The later callbacks do not
                // read the counter.
                skillAttackCounter = -1;
            }
            else
            {
                StateCtrl.SwitchState(ESoliderState.Idle);
            }
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
        }

        public override void OnHit()
        {
            if (skillAttackCounter >= 7)
            {
                // Facing comes from the sign of x scale: positive faces right.
                Vector3 dir = View.transform.localScale.x > 0 ? Vector3.right : Vector3.left;
                for (int i = SoliderCtrl.OtherSoliderPool.Count - 1; i >= 0; i--)
                {
                    var ene = SoliderCtrl.OtherSoliderPool[i];
                    if (ene != null && ene.SoliderState != ESoliderState.Death && ene.CanBeAttack())
                    {
                        // The enemy must be ahead and within 3 horizontally. Vertical distance is
                        // not checked.
                        if (dir.x > 0 && View.transform.position.x < ene.View.transform.position.x && ene.View.transform.position.x - View.transform.position.x <= 3)
                        {
                            // Damage uses the first owned skill's current value.
                            ene.BeAttack(this, ene.View.BodyPoint.position, SkillCtrl.OwnSkills[0].Model.SkillCurrentValue);
                        }

                        if (dir.x < 0 && View.transform.position.x > ene.View.transform.position.x && View.transform.position.x - ene.View.transform.position.x <= 3)
                        {
                            ene.BeAttack(this, ene.View.BodyPoint.position, SkillCtrl.OwnSkills[0].Model.SkillCurrentValue);
                        }
                    }
                }
            }
            else
            {
                base.OnHit();
            }
        }

        private void SkillState2()
        {
            // 5% of max blood, rounded up: 230 gives ceil(11.5) = 12.
            int addCurBlood = Mathf.CeilToInt(Model.CurMaxBlood * 0.05f);
            BeCure(addCurBlood, View.transform.position);
        }

        private void SkillState3(Action callback)
        {
            skillstate3Complete = callback;
            View.Skeleton.AnimationState.SetAnimation(0, "role_casting3", false);
            // Removing before adding keeps the handler subscribed once across repeated casts.
            View.Skeleton.AnimationState.Complete -= _onAttackComplete;
            View.Skeleton.AnimationState.Complete += _onAttackComplete;
            // With no enemy there is no dash and no knockback, but casting3 still completes and
            // runs the callback.
            if (CurEnmeys.Count > 0 && CurEnmeys[0] != null)
            {
                Vector3 pos = CurEnmeys[0].View.transform.position;
                pos = new Vector3(pos.x, pos.y, pos.y);

                // The dash waits 0.2, lasts 0.3, and the knockback fires on arrival.
                View.transform.DOMove(pos, 0.3f).OnComplete(() =>
                {
                    _onAttackTrigger();
                }).SetDelay(0.2f);

            }
        }

        private void SkillState4(Action callback)
        {
            skillstate4Complete = callback;
            View.Skeleton.AnimationState.SetAnimation(0, "role_casting4", false);
            // An idle loop is queued after casting4 so the soldier does not freeze on its last
            // frame.
            View.Skeleton.AnimationState.AddAnimation(0, "role_idle", true, 0);
            View.Skeleton.AnimationState.Complete -= _onAttackComplete;
            View.Skeleton.AnimationState.Complete += _onAttackComplete;
        }

        private void _onAttackComplete(TrackEntry trackEntry)
        {
            // Completion is routed by the name of track 0's current animation.
            if (View.Skeleton.AnimationState.GetCurrent(0).Animation.Name.CompareTo("role_casting3") == 0)
            {
                skillstate3Complete?.Invoke();
                skillstate3Complete = null;
            }
            else if (View.Skeleton.AnimationState.GetCurrent(0).Animation.Name.CompareTo("role_casting4") == 0)
            {
                // The summon is another 1018 at the same level, created without skills.
                var newModel = new SoliderModel(1018, Model.SoliderLv);
                if (FightManager.Instance.FightType == EFightType.Risk && View.CampType == ECampType.Blue)
                {
                    newModel.RefreshRoguelike();
                }

                newModel.Skills = null;
                var newAddSolider = SoliderCtrl.CreateSolider(newModel);
                newAddSolider.BeKilledCallBack += (s) =>
                {
                    if (Summoners != null && Summoners.Count > 0)
                        Summoners.Remove(s);
                };

                newModel.RefreshModel(0.4f);
                // The summon is placed 0.5 to the left for blue, to the right otherwise, and 0.3
                // up in y and z.
                Vector3 newpos = new Vector3(View.transform.position.x + (View.CampType == ECampType.Blue ? -0.5f : 0.5f),
                    View.transform.position.y + 0.3f, View.transform.position.z + 0.3f);
                newAddSolider.View.transform.position = newpos;
                Summoners.Add(newAddSolider);

                newAddSolider.StateCtrl.SwitchState(ESoliderState.Idle);
                skillstate4Complete?.Invoke();
                skillstate4Complete = null;
            }
        }

        private void _onAttackTrigger()
        {
            for (int i = 0; i < SoliderCtrl.OtherSoliderPool.Count; i++)
            {
                var enemy = SoliderCtrl.OtherSoliderPool[i];
                // Only living non-bosses within 1.5 of the summoner are knocked back.
                if (enemy != null && enemy.SoldierType != ESoldierType.Boss
                                  && enemy.SoliderState != ESoliderState.Death
                                  && View.GetDistance(enemy.View.transform) < 1.5f)
                {
                    // The push direction points away from the summoner along x.
                    Vector3 dir = View.transform.position.x < enemy.View.transform.position.x
                        ? Vector3.right
                        : Vector3.left;
                    if (enemy.SoldierType != ESoldierType.Boss && enemy.CanBeKnockback())
                    {
                        enemy.StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[] { ECtrlType.KnockBack, dir });
                    }
                }
            }
        }

        public override void BeKilled()
        {
            Trunk.TimerMgr.ClearTimer(_knockbackTimer);
            base.BeKilled();
        }
    }
}
