/*
 * Soldier view that moves its fire point to one local position before a normal attack and to
 * another before a skill, then runs the base behaviour.
 */
using System;
using UnityEngine;

namespace Fight
{
    public class SoliderView_1002 : SoliderView
    {
        public override void Attack(Action onAttackStartCallBack, Action onAttackTriggerCallBack, Action onAttackCompleteCallBack)
        {
            base.Attack(onAttackStartCallBack, onAttackTriggerCallBack, onAttackCompleteCallBack);
        }
        
        public override void OnAttackStart()
        {
            // The fire point is set before the base call, so anything the base does in this same
            // call already sees the new position.
            this.FirePoint.localPosition = new Vector3(-0.877f, 1.422f, 0);
            base.OnAttackStart();
        }

        protected override void OnSkillStart()
        {
            this.FirePoint.localPosition = new Vector3(-0.193f, 1.083f, 0);
            base.OnSkillStart();
        }
    }
}
