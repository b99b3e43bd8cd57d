/*
 * Overrides only the attack effect name, Solider6007_Attack, and its animation name, role_attack2;
 * everything else is inherited from SoliderView.
 */
using Fight;
using Game.UI;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 金钱剑客
    /// </summary>
    public class SoliderView_6007 : SoliderView
    {
        public override string OnAttackEffectName()
        {
            return "Solider6007_Attack";
        }
        public override string OnAttackEffectAni()
        {
            return "role_attack2";
        }
    }
}
