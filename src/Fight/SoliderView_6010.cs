/*
 * Overrides only the attack effect name, Solider6010_Attack, and its animation name,
 * role_attack_baodian2; everything else comes from SoliderView.
 */
using DG.Tweening;
using UnityEngine;
namespace Fight
{
    /// <summary>
    /// 不屈狂兵
    /// </summary>
    public class SoliderView_6010 : SoliderView
    {
        public override string OnAttackEffectName()
        {
            return "Solider6010_Attack";
        }
        public override string OnAttackEffectAni()
        {
            return "role_attack_baodian2";
        }
    }
}
