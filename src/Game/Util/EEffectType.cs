/*
 * Effect playback kind; None is -1, Animatior 0, Spin 1.
 */
using UnityEngine;
namespace Game.Util {
    /// <summary>
    /// 特效的类型
    /// </summary>
    public enum EEffectType {
        None = -1,
        Animatior,  //动画播放
        Spin        //旋转播放
    }
}
