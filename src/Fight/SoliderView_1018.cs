/*
 * Adapts the shared SoliderView for one soldier type whose attack effect animation depends on
 * which attack animation is current; Init and the targeted Skill overload forward unchanged to the
 * base.
 */
using System;
using System.Collections.Generic;
using Spine;

namespace Fight
{
    public class SoliderView_1018 : SoliderView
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
            return "Solider1018_Attack";
        }
        
        /// <summary>
        /// Maps AttackAniName to a matching effect animation: role_attack gives
        /// role_attack_baodian, role_casting2 gives role_casting2_baodian, and any other value,
        /// including null, gives an empty string.
        /// </summary>
        public override string OnAttackEffectAni()
        {
            if (AttackAniName == "role_attack")
            {
                return "role_attack_baodian";
            }else if (AttackAniName == "role_casting2")
            {
                return "role_casting2_baodian";
            }

            return "";
        }
    }
}
