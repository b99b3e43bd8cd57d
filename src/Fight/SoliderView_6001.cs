/*
 * Overrides only the attack effect name, Solider6001_Attack, and its animation name, role_attack2;
 * everything else is inherited from SoliderView.
 */
using Fight;
using DG.Tweening;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 不死亡骑士
    /// </summary>
    public class SoliderView_6001 : SoliderView
    {
        public override string OnAttackEffectName()
        {
            return "Solider6001_Attack";
        }
        public override string OnAttackEffectAni()
        {
            return "role_attack2";
        }
    }
}
