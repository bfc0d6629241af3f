/*
 * Shows a manager's buff and lets the player start it by watching a rewarded ad. The text is built
 * from localized pieces for the buff kind, its size and its length in minutes. WatchAD registers
 * OnRewardlAdCompleted with the ad manager before showing the ad, and that callback closes the
 * window and starts the buff only when the ad finished with a reward.
 */
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;

public class UseBuffWinView : TalroDorHelper
{
	public Text des;
	/// <summary>
	/// Set by the caller before the window is enabled, because OnEnable reads it at once.
	/// </summary>
	public ManagerItem manager;

	private void OnEnable()
	{
		this.RefreshText();
	}

	private void RefreshText()
	{
		this.des.text = ConfigFileMgr.GetContentByKey("Effect", null);
		if (this.manager._bufKind == EManagerBufKind.LoadingSpeed)
		{
			this.des.text = this.des.text + this.manager._bufValue + ConfigFileMgr.GetContentByKey("EffectDes1", null);
		}
		else if (this.manager._bufKind == EManagerBufKind.MiningSpeed)
		{
			this.des.text = this.des.text + this.manager._bufValue + ConfigFileMgr.GetContentByKey("EffectDes2", null);
		}
		else if (this.manager._bufKind == EManagerBufKind.MovementSpeed)
		{
			this.des.text = this.des.text + this.manager._bufValue + ConfigFileMgr.GetContentByKey("EffectDes3", null);
		}
		else if (this.manager._bufKind == EManagerBufKind.UpgradeCost)
		{
			// An upgrade-cost value is a price multiplier, so it is shown as a cut: 0.8 shows as
			// -20.
			this.des.text = string.Concat(new object[]
			{
				this.des.text,
				"-",
				(1f - this.manager._bufValue) * 100f,
				ConfigFileMgr.GetContentByKey("EffectDes4", null)
			});
		}
		// The effect time is given in seconds and shown in minutes.
		this.des.text += string.Format(ConfigFileMgr.GetContentByKey("Last", null), this.manager._effectTimeSec / 60);
	}

	public void Close()
	{
		this.soundManager.SoundUIClick();
		base.gameObject.SetActive(false);
	}

	public void WatchAD()
	{
		this.soundManager.SoundUIClick();
		GalvelioAdManager.instance.SetAdsFinishedListener(new GalvelioAdManager.AD_FINISH_STATE(this.OnRewardlAdCompleted));
		GalvelioAdManager.instance.ShowRewardedAd();
	}

	public void OnRewardlAdCompleted(AdFinishState state)
	{
		base.gameObject.SetActive(false);
		// The window closes on every result, but the buff starts only after a completed rewarded
		// ad.
		if (state == AdFinishState.ADState_RewardedAdCompleted && this.manager != null)
		{
			this.soundManager.SoundSkillActive();
			this.manager.Effective();
		}
	}
}
