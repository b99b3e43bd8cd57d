/*
 * Control effects; None is -1, so Giddy starts at 0 and Invincible ends at 4.
 */
using UnityEngine;
namespace Fight
{
    public enum ECtrlType
    {
        None = -1,
        Giddy = 0,      //眩晕
        Palsy,          //麻痹
        Taunt,          //嘲讽
        KnockBack,      //击飞
        Invincible      //无敌
    }
}
