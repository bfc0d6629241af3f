/// <summary>
/// All events triggered by the event listener are placed here uniformly
/// </summary>
public static class EventConst
{
	///<summary>
	///Splash开屏广告
	///</summary>
	public const string ShowSplashInterstitialAd = "ShowSplashInterstitialAd";

	///<summary>
	///插屏广告
	///</summary>
	public const string ShowInterstitialAd = "ShowInterstitialAd";

	///<summary>
	///Admon 加载激励视频
	///</summary>
	public const string LoadRewardedAd = "LoadRewardedAd";

	///<summary>
	///Banner 广告
	///</summary>
	public const string ShowBannerAd = "ShowBannerAd";

	///<summary>
	/// 激励视频广告失败
	///</summary>
	public const string RewardedAdSkipped = "RewardedAdSkipped";

	///<summary>
	/// 激励视频广告成功
	///</summary>
	public const string RewardedAdCompleted = "RewardedAdCompleted";

	///<summary>
	/// 插屏广告完成
	///</summary>
	public const string InterstitialAdCompleted = "InterstitialAdCompleted";

	///<summary>
	/// Tapjoy 调用
	///</summary>
	public const string TapjoyOfferWall = "TapjoyOfferWall";

	///<summary>
	/// 矿井解锁
	///</summary>
	public const string UnlockShaftMine = "unlockMine";
}
