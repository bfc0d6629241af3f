namespace EasyMobile
{
    /// <summary>
    /// How a rewarded ad ended, as GalvelioAdManager reports it to its listener. Only a completed
    /// ad earns a reward.
    /// </summary>
    public enum AdFinishState
    {
        ADState_RewardedAdCompleted,
        /// <summary>
        /// The ad was closed before it completed (skipped or failed).
        /// </summary>
        ADState_RewardedAdSkipped,
    }
}
