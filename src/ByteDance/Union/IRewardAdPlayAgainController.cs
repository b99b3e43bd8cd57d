using System;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    ///  激励视频广告的再看一个控制器

    /// </summary>
    public interface IRewardAdPlayAgainController
    {
        /// <summary>
        /// 获取再来一个条件

        /// </summary>
        /// <param name="nextPlayAgainCount">再看一个次数</param>
        /// <param name="callback">回调，CanPlay为true，BeanToken才有效，不然不会给激励,回调参数只在回调函数内有效,回调结束后会被SDK内部回收</param>
        void GetPlayAgainCondition(int nextPlayAgainCount, Action<PlayAgainCallbackBean> callback);
    }
}
