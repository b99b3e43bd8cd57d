/*
 * Picks the attack animation from fire buffs and always reports that it plays its skill trigger
 * effect. All other behaviour comes from SoliderBase.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Fight
{
    //射手弓箭手
    public class Solider_1011:SoliderBase
    {
        public Solider_1011(SoliderModel model) : base(model)
        {
        }

        public override void Attack()
        {
            // This must be set before base.Attack() so the chosen animation is the one that plays.
            // Any active fire buff means casting.
            View.AttackAniName = SkillCtrl.FireBuffs.Count > 0 ? "role_casting" : "role_attack";
            base.Attack();
        }

        public override void OnSkillStart(Skill skill, List<SoliderBase> targets)
        {
            base.OnSkillStart(skill, targets);
        }

        protected override bool PlaySkillTriggerEffect()
        {
            return true;
        }
    }
}
