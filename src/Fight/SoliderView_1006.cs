/*
 * Adapts the shared SoliderView for one soldier type by overriding only the attack effect name and
 * its animation; Init and the targeted Skill overload pass every argument unchanged to the base
 * class.
 */
using System;
using System.Collections.Generic;

namespace Fight
{
    public class SoliderView_1006 : SoliderView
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
            return "Solider1006_Attack";
        }

        /// <summary>
        /// Picks role_attack3, where several sibling views use role_attack2.
        /// </summary>
        public override string OnAttackEffectAni()
        {
            return "role_attack3";
        }
    }
}
