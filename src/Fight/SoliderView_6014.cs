/*
 * Overrides just two SoliderView hooks: the attack effect is named Solider6014_Attack and its
 * animation role_attack2; every other behavior is inherited unchanged.
 */
using Game;
using Spine.Unity;
using Fight;
using DG.Tweening;
using Spine;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 沙漠难民
    /// </summary>
    public class SoliderView_6014 : SoliderView
    {
        public override string OnAttackEffectName()
        {
            return "Solider6014_Attack";
        }
        public override string OnAttackEffectAni()
        {
            return "role_attack2";
        }
    }
}
