/*
 * A daily sign-in board that marks the days before loginDay, and today once signed, and lists each
 * day's reward. Signing adds that day's reward as game money, or twice that after a completed
 * rewarded ad, then marks today and locks the buttons. If today is already signed, the board hides
 * at Start unless the player_cheat flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

public class LoginSignView : TalroDorHelper
{
    public Text[] dayTexts;

    public Button[] btns;

    public Text[] valueTexts;

    public Image[] signedImgs;

    void Start ()
    {
        InitView();
        if (ZGameDataMgr._signRewardMgr.signed && !UserDefault.getInstance().getBoolForKey("player_cheat", false))
        {
            this.gameObject.SetActive(false);
        }
    }
	
	void InitView()
    {
        int day = ZGameDataMgr._signRewardMgr.loginDay;
        bool signed = ZGameDataMgr._signRewardMgr.signed;

        for (int i = 0; i < dayTexts.Length; i++)
        {
            dayTexts[i].text = string.Format(ConfigFileMgr.GetContentByKey("DayValue"), i + 1);
            // loginDay counts from 1, e.g. on day 3 unsigned, indices 0 and 1 are marked, and
            // signing also marks index 2.
            if (i < day - 1 || (i == day - 1 && signed))
            {
                signedImgs[i].gameObject.SetActive(true);
            }
        }

        for (int i = 0; i < valueTexts.Length; i++)
        {
            valueTexts[i].text = "X" + LSignManager.GetRewardByDay(i + 1);
        }

        if (signed)
        {
            SetBtnInteractable(false);
        }
    }

    void RefreshView()
    {
        int day = ZGameDataMgr._signRewardMgr.loginDay;
        if (ZGameDataMgr._signRewardMgr.signed)
        {
            // Index day - 1 needs loginDay to be at least 1.
            signedImgs[day - 1].gameObject.SetActive(true);
        }

        SetBtnInteractable(false);
    }

    void SetBtnInteractable(bool interactable)
    {
        foreach (Button btn in btns)
        {
            btn.interactable = interactable;
        }
    }

    public void SignClick()
    {
        soundManager.SoundUIClick();
        if (!ZGameDataMgr._signRewardMgr.signed)
        {
            ZGameDataMgr._signRewardMgr.Sign();

            // loginDay is read after Sign, and the reward for that day is what gets paid.
            int count = LSignManager.GetRewardByDay(ZGameDataMgr._signRewardMgr.loginDay);

            ZGameDataMgr._warehouseDataMgr.PlusGameMoney(count);
            viewManager.ShowPrompt(string.Format(ConfigFileMgr.GetContentByKey("GetGameMoney"), count));
            RefreshView();
            viewManager.ShowDiamondEffect();
        }
    }

    public void ADSignClick()
    {
        soundManager.SoundUIClick();
        if (!ZGameDataMgr._signRewardMgr.signed)
        {
            // signed is checked before the ad starts; the callback then signs and pays on any
            // completed ad.
            GalvelioAdManager.instance.SetAdsFinishedListener(OnRewardedAdCompleted);
            GalvelioAdManager.instance.ShowRewardedAd();
        }
    }

    public void OnRewardedAdCompleted(AdFinishState state)
    {
        UnityEngine.Debug.LogError("OnRewardedAdCompleted " + state);
        if (state == AdFinishState.ADState_RewardedAdCompleted)
        {
            ZGameDataMgr._signRewardMgr.Sign();

            int count = LSignManager.GetRewardByDay(ZGameDataMgr._signRewardMgr.loginDay);

            // The ad path pays twice the day's reward, e.g. 5 becomes 10.
            ZGameDataMgr._warehouseDataMgr.PlusGameMoney(count * 2);
            viewManager.ShowPrompt(string.Format(ConfigFileMgr.GetContentByKey("GetGameMoney"), count * 2));
            RefreshView();
            viewManager.ShowDiamondEffect();
        }
    }

    public void Close()
    {
        soundManager.SoundUIQuit();
        this.gameObject.SetActive(false);
    }
}
