using System.Collections.Generic;

namespace ByteDance.Union
{
    /// <summary>
    /// 信息流全屏视频广告
    /// </summary>
    public interface IDrawFeedAdListener
    {
        /// <summary>
        /// On Error回调
        /// </summary>
        /// <param name="code">错误码</param>
        /// <param name="message">错误消息</param>
        void OnError(int code, string message);

        /// <summary>
        /// 信息流全屏广告的Load成功回调
        /// </summary>
        /// <param name="ads">存储FeedAd对象的列表</param>
        void OnDrawFeedAdLoad(IList<DrawFeedAd> ads);
    }
}
