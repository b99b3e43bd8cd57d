/*
 * Adapts the shared SoliderView for one soldier type: Init and the targeted Skill overload forward
 * unchanged, the attack effect pairs this type's name with role_attack_baodian, and NeedSkillIdle
 * is answered false.
 */
using System;
using System.Collections.Generic;
using Spine;

namespace Fight
{
    public class SoliderView_1022 : SoliderView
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

        /// <summary>
        /// Answers false to the base class's NeedSkillIdle query; what the base does on false is
        /// decided there.
        /// </summary>
        protected override bool NeedSkillIdle()
        {
            return false;
        }

        public override string OnAttackEffectName()
        {
            return "Solider1022_Attack";
        }
        
        public override string OnAttackEffectAni()
        {
            return "role_attack_baodian";
        }
    }
}
