/*
 * A popup offering a rewarded ad. The popup hides however the ad ends, and only a completed ad
 * puts the assigned manager item into its idle state.
 */
using UnityEngine;
using EasyMobile;

public class ClearTimeWinView : TalroDorHelper
{
    public ManagerItem manager;

    public void Close()
    {
        soundManager.SoundUIClick();
        this.gameObject.SetActive(false);
    }

    public void WatchAD()
    {
        soundManager.SoundUIClick();

        GalvelioAdManager.instance.SetAdsFinishedListener(OnRewardlAdCompleted);
        GalvelioAdManager.instance.ShowRewardedAd();
    }

    public void OnRewardlAdCompleted(AdFinishState state)
    {
        this.gameObject.SetActive(false);
        if (state == AdFinishState.ADState_RewardedAdCompleted)
        {
            // With no manager assigned, a completed ad grants nothing.
            if (manager != null)
            {
                manager.Idle();
            }
        }
    }
}
