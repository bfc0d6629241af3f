/*
 * Shows the offline earnings popup for the current area. The reward is the slowest of the
 * elevator, shaft and warehouse extraction rates, scaled by the offline time and the boost effect.
 * The reward can be collected once, or twice over after a completed rewarded ad. Every claim path
 * marks the reward as received, hides this popup and opens the sign-in view if today's sign-in is
 * still pending. Update keeps the ad button in step with whether a rewarded ad is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflineGainView : TalroDorHelper
{
    public Text timeText;
    public Text rewardText;
    public Text adBtnText;
    public Button adBtn;
    private BigNumber rewardValue = new BigNumber();
    private void OnEnable()
    {
        RefreshView();

    }

    private void Update()
    {
        // The button and its text change only when ad readiness differs from the button's current
        // state, so the text is not rewritten every frame.
        if (!adBtn.interactable)
        {
            if (EasyMobile.GalvelioAdManager.instance.isRewardedReady())
            {
                adBtn.interactable = true;                
                adBtnText.text = ConfigFileMgr.GetContentByKey("CollectX2");
            }
        }
        else
        {
            if (!EasyMobile.GalvelioAdManager.instance.isRewardedReady())
            {
                adBtn.interactable = false;
                adBtnText.text = ConfigFileMgr.GetContentByKey("NoVideo");
            }
        }
    }

    public void RefreshView()
    {
        BigNumber elevatorExtraction = ZGameDataMgr._elevatorDataMgr.GetExtractionByID(mainView.area, false);
        BigNumber shaftExtraction = ZGameDataMgr._shaftDataMgr.GetExtractionByID(mainView.area, false);
        BigNumber warehouseExtraction = ZGameDataMgr._warehouseDataMgr.GetExtractionByID(mainView.area, false);
        int time = ZGameDataMgr.GetOfflineSecTime( mainView.area);
        // The slowest of the three stages limits the output, so the minimum rate is used.
        BigNumber reward = BigNumber.Min(new BigNumber[] { elevatorExtraction, shaftExtraction, warehouseExtraction });        
        // If any stage produces nothing, the reward is zero: it is claimed at once and the popup
        // closes. The calculation below still runs and gives 0.
        if (elevatorExtraction.number == 0|| shaftExtraction.number == 0 || warehouseExtraction.number == 0)
        {
            reward.number = 0;
            reward.units = 1;
            ZGameDataMgr.GetOfflineRewardSuc( mainView.area);
            ShowSignView();
        }
        // For example, a minimum rate of 25, 3600 s offline and a boost of 2 give 25 * 360 * 2 =
        // 18000.
        rewardValue = reward.Multiply( time / 10f * ZGameDataMgr._boostMgr.GetBoostEffect());
        rewardText.text = rewardValue.ToString();
        timeText.text = CSharpUtils.SecondToHMS(time);
    }
    public void Collect()
    {
        ZGameDataMgr._warehouseDataMgr.PlusGameCoin(rewardValue);
        ZGameDataMgr.GetOfflineRewardSuc( mainView.area);
        soundManager.SoundUIClick();
        viewManager.ShowGoldEffect();
        ShowSignView();
    }
    public void CollectWithAd()
    {
        soundManager.SoundUIClick();        
        // The listener is registered before the ad is shown, so the completion callback reaches
        // this view.
        EasyMobile.GalvelioAdManager.instance.SetAdsFinishedListener(OnRewardedAdCompleted);
         EasyMobile.GalvelioAdManager.instance.ShowRewardedAd();
    }

    public void OnRewardedAdCompleted(EasyMobile.AdFinishState state)
    {
        Debug.LogError("OnRewardedAdCompleted " + state);
        // Only a completed rewarded ad pays out. Any other state leaves the popup open, so the
        // player can still collect normally.
        if (state == EasyMobile.AdFinishState.ADState_RewardedAdCompleted)
        {
            Debug.LogError("离线奖金 " + rewardValue.ToString());
        ZGameDataMgr.GetOfflineRewardSuc( mainView.area);
        ZGameDataMgr._warehouseDataMgr.PlusGameCoin(rewardValue.Multiply( 2));
        viewManager.ShowGoldEffect();
        ShowSignView();
        }
    }
    /// <summary>
    /// Hides this popup before opening the sign-in view, and opens that view only when the sign-in
    /// has not been done yet.
    /// </summary>
    private void ShowSignView()
    {
        this.gameObject.SetActive(false);
        if (!ZGameDataMgr._signRewardMgr.signed)
            viewManager.OpenSignView();
    }
}
