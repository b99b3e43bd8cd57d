/*
 * Ad playback results; LoadFailed is 0, and Skip grants no reward.
 */
using UnityEngine;

// 播放广告的结果
public enum ShowAdRes
{
    LoadFailed,   // 加载失败 -> 拉起广告失败
    Error,        // 异常 -> 客户端自己的异常
    Finished,     // 完成
    Skip,         // 跳过 -> 不给奖励
    Failed        // 失败 -> 关闭按钮缩短于指定时间关闭
}
