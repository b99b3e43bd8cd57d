/*
 * Overrides only the attack effect name, Solider6004_Attack, and its animation name, role_attack2;
 * everything else is inherited from SoliderView.
 */
using Fight;
using DG.Tweening;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 炽焰骑士
    /// </summary>
    public class SoliderView_6004 : SoliderView
    {
        public override string OnAttackEffectName()
        {
            return "Solider6004_Attack";
        }
        public override string OnAttackEffectAni()
        {
            return "role_attack2";
        }
    }
}
