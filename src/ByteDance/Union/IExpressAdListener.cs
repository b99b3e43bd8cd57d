using System.Collections.Generic;
using ByteDance.Union.Mediation;
using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 模板广告回调
    /// </summary>
    public interface IExpressAdListener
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
        /// <param name="ads">模块广告列表</param>
        void OnExpressAdLoad(List<ExpressAd> ads);
    }
}
