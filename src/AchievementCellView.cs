/*
 * Shows one achievement row: the reward, progress text and bar, the description, and a claim
 * button that can be clicked only once the achievement is completed. The owning list assigns info
 * before Start, and Start draws the row. Claiming either pays out at once or first plays a
 * rewarded ad. On payout the row asks the manager to swap info for the next achievement and
 * redraws itself in place.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

public class AchievementCellView : TalroDorHelper
{
    public Text rewardValue;
    public Text achievementDes;
    public Image progress;
    public GameObject adImage;
    public Text cond;
    public Button btn;
    public Text btnTxt;

    public AchievementItem info;

    void Start()
    {
        // A cell instantiated without info stays blank; AchievementView sets info right after
        // Instantiate, before Start runs.
        if (info != null)
        {
            InitView();
        }
    }

    void InitView()
    {
        rewardValue.text = "X" + info.reward;
        // With 3 completed out of 10 required, this reads 3/10.
        cond.text = info.completed.ToString2() + "/" + info.count.ToString2();
        achievementDes.text = ConfigFileMgr.GetContentByKey("AchievementDes" + (int)info.type);
        progress.fillAmount = info.count.Amount(info.completed);
        if (info.needAd)
        {
            adImage.SetActive(true);
            // While the ad icon is visible, the label moves 78 to the right and left-aligns so it
            // sits beside the icon; otherwise it is centred.
            btnTxt.GetComponent<RectTransform>().anchoredPosition = new Vector2(78f, 3f);
            btnTxt.alignment = TextAnchor.MiddleLeft;
        }
        else
        {
            adImage.SetActive(false);
            btnTxt.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 3f);
            btnTxt.alignment = TextAnchor.MiddleCenter;
        }
        OnStateChange();
    }

    void OnStateChange()
    {
        if (info.state == AchievementState.COMPLETED)
        {
            btn.interactable = true;
        }
        else
        {
            btn.interactable = false;
        }
    }

    public void GetReward()
    {
        if (info.state == AchievementState.COMPLETED)
        {
            soundManager.SoundUIClick();
            if (info.needAd)
            {
                GalvelioAdManager.instance.SetAdsFinishedListener(OnRewardedAdCompleted);
                GalvelioAdManager.instance.ShowRewardedAd();
            }
            else
            {
                // Without an ad, the payout routine is entered directly with a completed result,
                // so both cases share one reward path.
                OnRewardedAdCompleted(AdFinishState.ADState_RewardedAdCompleted);
            }

        }
    }

    public void OnRewardedAdCompleted(AdFinishState state)
    {
        // A skipped or failed ad gives no reward and leaves the row unchanged.
        if (state == AdFinishState.ADState_RewardedAdCompleted)
        {
            ZGameDataMgr._warehouseDataMgr.PlusGameMoney(info.reward);
            viewManager.ShowPrompt(string.Format(ConfigFileMgr.GetContentByKey("GetGameMoney"), info.reward.ToString()));
            // The ref argument lets the manager replace info with the following achievement, which
            // InitView then draws.
            ZGameDataMgr._achievementMgr.NextAchievement(ref info);
            InitView();
            viewManager.ShowDiamondEffect();
        }
    }
}
