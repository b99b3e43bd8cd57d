/*
 * Skill firing phases in order: None, ToReady, ReadyFire, Fire, FireDone, valued 0 to 4.
 */
using UnityEngine;
namespace Fight
{
    /// <summary>
    /// 技能状态
    /// </summary>
    public enum ESkillState
    {
        None, //无动作
        ToReady, //准备射击
        ReadyFire,//正在准备射击
        Fire,//射击
        FireDone,//射击完成
    }
}
