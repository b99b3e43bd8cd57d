/*
 * Interaction ad callbacks for click, creative click, show, dismiss and removal. Implementers must
 * provide all five, including onAdRemoved, whose name starts in lowercase.
 */
namespace ByteDance.Union
{
    public interface IInteractionAdInteractionListener
    {
        /// <summary>
        /// 广告被点击回调
        /// </summary>
        void OnAdClicked();

        /// <summary>
        /// 创意广告被点击回调

        /// </summary>
        void OnAdCreativeClick();

        /// <summary>
        /// 广告弹出回调
        /// </summary>
        void OnAdShow();

        /// <summary>
        /// 广告关闭回调
        /// </summary>
        void OnAdDismiss();

        /// <summary>
        /// 广告移除回调
        /// </summary>
        void onAdRemoved();
    }
}
