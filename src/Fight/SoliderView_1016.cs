/*
 * Adapts the shared SoliderView for one soldier type, mainly through the callback-only Skill
 * overload. That overload announces the skill through the game event manager, plays the skill
 * animation once, wires trigger and complete handlers on the skeleton and starts the skill sound.
 * The targeted overload and Init forward to the base, and the attack effect uses
 * role_attack_baodian.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    public class SoliderView_1016 : SoliderView
    {
        public override void Init(SoliderModel model, ECampType campType, bool showLittle = true)
        {
            base.Init(model, campType, showLittle);
        }

        public override void Skill(Skill skill, List<SoliderBase> targets,
            Action onStartCallBack = null, 
            Action onTriggerCallBack = null, 
            Action onCompleteCallBack = null)
        {
            base.Skill(skill, targets, onStartCallBack, onTriggerCallBack, onCompleteCallBack);
        }

        public override string OnAttackEffectName()
        {
            return "Solider1016_Attack";
        }
        
        public override string OnAttackEffectAni()
        {
            return "role_attack_baodian";
        }
        
        /// <summary>
        /// SkillAniName plays once here, unlike the looping variant in some sibling views, so
        /// Complete fires a single time for this skill.
        /// </summary>
        public override void Skill(Action onSkillStartCallBack, Action onSkillTriggerCallBack, Action onSkillCompleteCallBack)
        {
            // The OnSoliderSkill event carries Model.SoliderId and is raised before any callback
            // is stored or animation started, so listeners run ahead of SkillStart.
            Game.Trunk.EventMgr.EventTrigger(ClientEventCode.OnSoliderSkill, Model.SoliderId);
            OnSkillStartCallBack = onSkillStartCallBack;
            OnSkillCompleteCallBack = onSkillCompleteCallBack;
            OnSkillTriggerCallBack = onSkillTriggerCallBack;
            if(Skeleton != null)
                Skeleton.AnimationState.SetAnimation(0, SkillAniName, false);
            SkillStart();
            // Remove-then-add keeps a single subscription per handler across repeated Skill calls.
            if(Skeleton != null)
                Skeleton.AnimationState.Event -= SkillTrigger;
            if(Skeleton != null)
                Skeleton.AnimationState.Event += SkillTrigger;
            if(Skeleton != null)
                Skeleton.AnimationState.Complete -= SkillComplete;
            if(Skeleton != null)
                Skeleton.AnimationState.Complete += SkillComplete;
            PlaySkillSound();
        }
    }
}
