/*
 * Supplies Solider6008_Attack as the attack effect name and role_attack2 as its animation; all
 * else is inherited.
 */
using Fight;
using DG.Tweening;
using UnityEngine;

namespace Fight
{
    public class SoliderView_6008 : SoliderView
    {
        public override string OnAttackEffectName()
        {
            return "Solider6008_Attack";
        }
        public override string OnAttackEffectAni()
        {
            return "role_attack2";
        }
    }
}
