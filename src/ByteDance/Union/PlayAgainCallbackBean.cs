/*
 * Carries the three values of a play-again reward callback. Three key strings pair one to one with
 * its properties.
 */
namespace ByteDance.Union
{
    /// <summary>
    /// 再试一次回调数据模型
    /// </summary>
    public class PlayAgainCallbackBean
    {
        public PlayAgainCallbackBean(bool isAgain, string rewardName, string rewardCount)
        {
            IsAgain = isAgain;
            RewardName = rewardName;
            RewardCount = rewardCount;
        }

        public bool IsAgain { get; set; }
        public string RewardName { get; set; }
        /// <summary>
        /// RewardCount is kept as a string, so callers must parse it before doing arithmetic.
        /// </summary>
        public string RewardCount { get; set; }

        /// <summary>
        /// These keys are const, so their values are compiled into every caller, and changing one
        /// means rebuilding those callers.
        /// </summary>
        public const string KEY_PLAY_AGAIN_ALLOW = "play_again_allow";
        public const string KEY_PLAY_AGAIN_REWARD_NAME = "play_again_reward_name";
        public const string KEY_PLAY_AGAIN_REWARD_AMOUNT = "play_again_reward_amount";
    }
}
