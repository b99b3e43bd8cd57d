/*
 * Serves as the view for one soldier type that mostly defers to the shared SoliderView. Init and
 * the targeted Skill overload pass their arguments straight to the base class. The callback-only
 * Skill overload plays SkillAniName itself and wires the skeleton's event and complete handlers,
 * and two overrides return fixed attack names.
 */
using System;
using System.Collections.Generic;

namespace Fight
{
    public class SoliderView_1004 : SoliderView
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

        public override void Skill(Action onSkillStartCallBack, Action onSkillTriggerCallBack, 
            Action onSkillCompleteCallBack)
        {
            OnSkillStartCallBack = onSkillStartCallBack;
            OnSkillCompleteCallBack = onSkillCompleteCallBack;
            OnSkillTriggerCallBack = onSkillTriggerCallBack;
            // Looping is on here, and Spine raises Complete at the end of each pass, so
            // SkillComplete can be reached once per pass until track 0 changes.
            if (Skeleton != null)
                Skeleton.AnimationState.SetAnimation(0, SkillAniName, true);
            SkillStart();
            // Removing each handler before adding it keeps exactly one subscription, so calling
            // Skill again does not make SkillTrigger or SkillComplete run twice per event.
            if (Skeleton != null)
                Skeleton.AnimationState.Event -= SkillTrigger;
            if (Skeleton != null)
                Skeleton.AnimationState.Event += SkillTrigger;
            if (Skeleton != null)
                Skeleton.AnimationState.Complete -= SkillComplete;
            if (Skeleton != null)
                Skeleton.AnimationState.Complete += SkillComplete;
        }

        public override string OnAttackEffectName()
        {
            return "Solider1004_Attack";
        }

        public override string OnAttackEffectAni()
        {
            return "role_attack2";
        }
    }
}
