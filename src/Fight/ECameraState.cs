/*
 * Camera modes; None is 0, then Set, Follow and Touching take 1 to 3.
 */
using UnityEngine;
namespace Fight
{
    //相机的播放状态
    public enum ECameraState
    {
        None,
        Set,    //不跟随任何对象
        Follow, //跟随对象
        Touching, //正在触摸
    }
}
