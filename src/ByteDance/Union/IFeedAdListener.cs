using UnityEngine;
using System.Collections.Generic;

namespace ByteDance.Union
{
    /// <summary>
    /// 信息流广告加载成功回调
    /// </summary>
    public interface IFeedAdListener
    {
        /// <summary>
        /// On Error回调
        /// </summary>
        /// <param name="code">错误码</param>
        /// <param name="message">错误消息</param>
        void OnError(int code, string message);

        /// <summary>
        /// Load成功回调
        /// </summary>
        /// <param name="ads">存储FeedAd对象的列表</param>
        void OnFeedAdLoad(IList<FeedAd> ads);
    }
}
