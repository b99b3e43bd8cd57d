/*
 * Attack outcomes; Normal is explicitly 0, and Miss, Invincible, KnockBack and Critical follow as
 * 1 to 4.
 */
using UnityEngine;
namespace Fight
{
    public enum EAttackDecide
    {
        Normal = 0,     //可以攻击
        Miss,           //miss了
        Invincible,     //无敌 表现为伤害是白字
        KnockBack,      //击飞 多个伤害不会累计 
        Critical //crit 如果暴击的话,会加伤害,并且要显示暴击的语言和震动特效
    }
}
