/*
 * Adapts the shared SoliderView for one soldier type: Init, the targeted Skill overload and Walk
 * all call straight through to the base, and the attack effect pairs this type's name with
 * role_attack_baodian.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using Sequence = DG.Tweening.Sequence;

namespace Fight
{
    public class SoliderView_1024 : SoliderView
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
            base.Skill(skill, targets,
                onStartCallBack, 
                onTriggerCallBack, 
                onCompleteCallBack);
        }

        public override string OnAttackEffectName()
        {
            return "Solider1024_Attack";
        }
        
        public override string OnAttackEffectAni()
        {
            return "role_attack_baodian";
        }

        /// <summary>
        /// Adds nothing to base.Walk; the walk animation is whatever the base plays.
        /// </summary>
        public override void Walk()
        {
            base.Walk();
        }
    }
}
