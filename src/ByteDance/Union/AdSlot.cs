/*
 * Declares the SDK's ad slot enums: how ad material loads, which slot category an ad belongs to,
 * and which way it is oriented. AdLoadType values are explicit and sparse (-1, 1 and 3), so 0 and
 * 2 name nothing. AdSlotType runs in order from Banner 0 to 8.
 */
namespace ByteDance.Union
{
    /// <summary>
    /// 素材加载方式
    /// </summary>
    public enum AdLoadType
    {
        /// <summary>
        /// 未知类型
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// 预加载
        /// </summary>
        PreLoad = 1,

        /// <summary>
        /// 即时加载
        /// </summary>
        Load = 3,
    }

    /// <summary>
    /// 广告位类型，大类，一个大类下有多个小类的type
    /// </summary>
    public enum AdSlotType
    {
        /// <summary>
        /// 横幅广告位

        /// </summary>
        Banner = 0,

        /// <summary>
        /// 插屏广告位

        /// </summary>
        InteractionAd = 1,

        /// <summary>
        /// 开屏广告位

        /// </summary>
        Splash = 2,

        /// <summary>
        /// 缓存的开屏广告位
        /// </summary>
        CachedSplash = 3,

        /// <summary>
        /// Feed广告位
        /// </summary>
        Feed = 4,

        /// <summary>
        /// 激励视频广告位

        /// </summary>
        RewardVideo = 5,

        /// <summary>
        /// 全屏视频广告位
        /// </summary>
        FullScreenVideo = 6,

        /// <summary>
        /// 信息流全屏视频广告位
        /// </summary>
        DrawFeed = 7,

        /// <summary>
        /// UNKOWN sits at 8, after every named category, unlike AdLoadType, whose unknown value is
        /// -1.
        /// </summary>
        UNKOWN = 8
    }

    /// <summary>
    /// 广告的方向
    /// </summary>
    public enum AdOrientation
    {
        Vertical,   // 纵
        Horizontal, // 横
    }
}
