/*
 * Battlefield camp phases, from None through Ready and Summon to Done or Failed.
 */
using UnityEngine;

namespace Fight
{
    //战场状态
    public enum ECampState
    {
        None,   // 未自动状态
        Ready,  // 战场准备状态
        Summon, // 召唤状态
        Done,   // 完成状态
        Failed, // 战场失败
    }
}
