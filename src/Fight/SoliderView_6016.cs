/*
 * Overrides only the attack effect name, Solider6016_Attack, and its animation name,
 * role_attack_baodian; everything else comes from SoliderView.
 */
using DG.Tweening;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 奇美拉大剑士
    /// </summary>
    public class SoliderView_6016 : SoliderView
    {
        public override string OnAttackEffectName()
        {
            return "Solider6016_Attack";
        }
        public override string OnAttackEffectAni()
        {
            return "role_attack_baodian";
        }
    }
}
