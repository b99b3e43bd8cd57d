/*
 * Overrides only the attack effect name, Solider6011_Attack, and its animation name, role_attack2;
 * everything else is inherited from SoliderView.
 */
using Fight;
using Game.UI;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 守护精灵
    /// </summary>
    public class SoliderView_6011 : SoliderView
    {
        public override string OnAttackEffectName()
        {
            return "Solider6011_Attack";
        }
        public override string OnAttackEffectAni()
        {
            return "role_attack2";
        }
    }
}
