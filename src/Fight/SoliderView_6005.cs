/*
 * Overrides only the attack effect name, Solider6005_Attack, and its animation name, role_attack2;
 * everything else is inherited from SoliderView.
 */
using Fight;
using Game.UI;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 骷髅弓箭手
    /// </summary>
    public class SoliderView_6005 : SoliderView
    {
        public override string OnAttackEffectName()
        {
            return "Solider6005_Attack";
        }
        public override string OnAttackEffectAni()
        {
            return "role_attack2";
        }
    }
}
