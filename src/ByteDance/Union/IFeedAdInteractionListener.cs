namespace ByteDance.Union
{
    /// <summary>
    /// Feed广告交互回调
    /// </summary>
    public interface IFeedAdInteractionListener
    {
        /// <summary>
        /// Feed广告被点击回调
        /// </summary>
        void OnAdClicked();

        /// <summary>
        /// Feed广告被创意点击回调
        /// </summary>
        void OnAdCreativeClick();

        /// <summary>
        /// Feed广告曝光回调
        /// </summary>
        void OnAdShow();
    }
}
