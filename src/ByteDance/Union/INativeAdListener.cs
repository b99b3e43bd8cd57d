using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 用于监听信息流广告策略加载成功结果
    /// </summary>
    public interface INativeAdListener
    {
        /// <summary>
        /// 信息流广告错误通知
        /// </summary>
        /// <param name="code">错误码</param>
        /// <param name="message">错误信息</param>
        void OnError(int code, string message);

        /// <summary>
        /// 信息流广告加载结果
        /// </summary>
        /// <param name="ads">信息流广告列表</param>
        void OnNativeAdLoad(NativeAd []ads);
    }
}
