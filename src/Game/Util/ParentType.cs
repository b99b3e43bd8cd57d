/*
 * Effect parent layers valued 0 to 2, matching ESkillLayer and EEffectLayer member for member.
 */
using UnityEngine;
namespace Game.Util {
    /// <summary>
    /// 特效的播放的layer
    /// </summary>
    public enum ParentType {
        Ground = 0,    //地上的火焰
        Solider = 1,    //战士的libobuff
        Up = 2         //飞行物体
    }
}
