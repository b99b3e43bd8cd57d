/*
 * Effect playback mode: Loop is 0, so a default value loops; Once is 1.
 */
using UnityEngine;
namespace Game.Util {
    /// <summary>
    /// 播放特效方式
    /// </summary>
    public enum EEffectModel {
        Loop,   //循环播放
        Once    //播放一次
    }
}
