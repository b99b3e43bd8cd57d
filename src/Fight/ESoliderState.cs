/*
 * Soldier behaviour states in declared order, from None 0 through BeCtrl 7.
 */
using UnityEngine;
namespace Fight
{
    public enum ESoliderState
    {
        None, Idle, Attack, HitBack,Skill,Walk,Death,BeCtrl
    }
}
