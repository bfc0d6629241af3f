/*
 * Drives the ad-boost panel. Every frame, while the boost runs, it shows the remaining time and
 * two fill bars, and it hides the timer once the time runs out. The watch button is enabled only
 * while a rewarded video is ready. Watching an ad to the end asks the boost manager to apply the
 * ad boost.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

public class AdBoostView : TalroDorHelper
{
    public Image progress1;
    public Image progress2;
    public GameObject remaining;
    public Text remainingTime;
    public Text adBtnText;
    public Button adBtn;

    bool isShowRemaining = true;

    void OnEnable()
    {
        RefreshProgress();
    }

    void Update()
    {
        if (ZGameDataMgr._boostMgr.adBoost.lastForSecond > 0)
        {
            // isShowRemaining makes the hide branch below run once per expiry instead of every
            // frame.
            isShowRemaining = true;
            if (!remaining.activeSelf)
            {
                remaining.SetActive(true);
            }
            if (!remainingTime.gameObject.activeSelf)
            {
                remainingTime.gameObject.SetActive(true);
            }
            remainingTime.text = CSharpUtils.SecondToHMS(ZGameDataMgr._boostMgr.adBoost.lastForSecond);
            RefreshProgress();
        }
        else
        {
            if (isShowRemaining)
            {
                isShowRemaining = false;
                if (remaining.activeSelf)
                {
                    remaining.SetActive(false);
                }
                if (remainingTime.gameObject.activeSelf)
                {
                    remainingTime.gameObject.SetActive(false);
                }
            }
        }

        // The button and its label are rewritten only when readiness flips, not on every frame.
        if (!adBtn.interactable && GalvelioAdManager.instance.isRewardedReady())
        {
            adBtn.interactable = true;
            adBtnText.text = ConfigFileMgr.GetContentByKey("WatchAD");
        }
        else if (adBtn.interactable && !GalvelioAdManager.instance.isRewardedReady())
        {
            adBtn.interactable = false;
            adBtnText.text = ConfigFileMgr.GetContentByKey("NoVideo");
        }
    }

    void RefreshProgress()
    {
        // Example: with 14400 seconds left, progress1 fills 14400 / 115200 = 0.125 and progress2
        // fills (14400 + 14400) / 115200 = 0.25, so the second bar stays ahead of the first by a
        // fixed amount; Image.fillAmount clamps values above 1.
        progress1.fillAmount = ZGameDataMgr._boostMgr.adBoost.lastForSecond / 115200f;
        progress2.fillAmount = (ZGameDataMgr._boostMgr.adBoost.lastForSecond + 14400) / 115200f;
    }

    public void WatchAD()
    {
        soundManager.SoundUIClick();
        // The listener is set before the ad is shown so that the finish callback reaches this
        // panel.
        GalvelioAdManager.instance.SetAdsFinishedListener(OnWatchAdCompleted);
        GalvelioAdManager.instance.ShowRewardedAd();
    }

    public void Close()
    {
        soundManager.SoundUIQuit();
        gameObject.SetActive(false);
    }

    public void OnWatchAdCompleted(AdFinishState state)
    {
        if (state == AdFinishState.ADState_RewardedAdCompleted)
        {
            ZGameDataMgr._boostMgr.WatchAdBoost();
        }
    }
}
