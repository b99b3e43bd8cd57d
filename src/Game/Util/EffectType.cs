/*
 * Effect categories: two bullet variants, bomb, buff and skill, valued 0 to 4.
 */
using UnityEngine;

namespace Game.Util {
    /// <summary>
    ///     特效的类型
    /// </summary>
    public enum EffectType {
        Bullet1,    //飞行效果1
        Bullet2,    //飞行效果2
        Bomb,       //爆炸效果
        Buff,       //Buff效果
        Skill,      //技能效果
    }
}
