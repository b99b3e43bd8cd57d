using ByteDance.Union.Mediation;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 模板banner监听
    /// </summary>
    public interface IExpressBannerAdListener
    {
        /// <summary>
        /// 模块广告错误通知
        /// </summary>
        /// <param name="code">错误码</param>
        /// <param name="message">错误信息</param>
        void OnError(int code, string message);

        /// <summary>
        /// 模块广告加载结果
        /// </summary>
        /// <param name="ad">横幅广告</param>
        void OnBannerAdLoad(ExpressBannerAd ad);
    }
}
