/*
 * Gives this soldier its own attack playback on the Spine skeleton. Attack stores the three
 * callbacks, plays AttackAniName once on track 0 with a looping role_idle queued after it, and
 * hooks the skeleton's Event and Complete handlers. OnAttackTrigger forwards an event only when it
 * comes from the attack animation. Skill clears CreateTalk before handing off to the base class.
 */
using Game;
using Spine.Unity;
using System;
using Fight;
using Spine;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 嘲讽者
    /// </summary>
    public class SoliderView_6002 : SoliderView
    {
        public override void Attack(Action onAttackStartCallBack, Action onAttackTriggerCallBack, Action onAttackCompleteCallBack)
        {
            OnAttackTriggerCallBack = null;
            OnAttackStartCallBack = onAttackStartCallBack;
            OnAttackCompleteCallBack = onAttackCompleteCallBack;
            OnAttackTriggerCallBack = onAttackTriggerCallBack;

            OnAttackStart();
            if (Skeleton != null)
            {
                // Setting track 0 replaces whatever was playing there, and the role_idle queued
                // next with delay 0 starts when the attack clip ends.
                Skeleton.AnimationState.SetAnimation(0, AttackAniName, false);
            }

            if (Skeleton != null)
            {
                Skeleton.AnimationState.AddAnimation(0, "role_idle", true, 0);
            }

            if (Skeleton != null)
            {
                // Removing the handler before adding it leaves exactly one OnAttackTrigger
                // subscription however often Attack runs, so one event never fires the callback
                // twice; the Complete pair below does the same for OnAttackComplete.
                Skeleton.AnimationState.Event -= OnAttackTrigger;
            }

            if (Skeleton != null)
            {
                Skeleton.AnimationState.Event += OnAttackTrigger;
            }

            if (Skeleton != null)
            {
                Skeleton.AnimationState.Complete -= OnAttackComplete;
            }

            if (Skeleton != null)
            {
                Skeleton.AnimationState.Complete += OnAttackComplete;
            }
            PlayAttackSound();
            CameraCtrl.Instance.ShakeCamera(0, 0f, 0, 0);
        }

        public override void Skill(Action onSkillStartCallBack, Action onSkillTriggerCallBack, Action onSkillCompleteCallBack)
        {
            CreateTalk = false;
            base.Skill(onSkillStartCallBack, onSkillTriggerCallBack, onSkillCompleteCallBack);
        }

        public override void OnAttackTrigger(TrackEntry trackEntry, Spine.Event e)
        {
            // Spine events raised while any animation other than AttackAniName holds track 0 are
            // ignored by this name check.
            if (Skeleton.AnimationState.GetCurrent(0).Animation.Name.CompareTo(AttackAniName) == 0)
            {
                OnAttackTriggerCallBack?.Invoke();
            }
        }
    }
}
