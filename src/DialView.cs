/*
 * A prize wheel spun either by paying game money or by watching a rewarded ad, with both paths
 * ending in the same result handler. The handler rolls a random segment and locks the buttons. It
 * then tweens dialImg through several full turns onto that segment. When the tween finishes, it
 * grants a boost item, game coins or game money for that segment and shows a prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;

public class DialView : TalroDorHelper
{
    public GameObject dialImg;
    public Button btn1;
    public Button btn2;

    private int price = 20;
    private float duration = 3f;
    private int cyclesNum = 5;

    void Start()
    {
        
    }
    
    void OnEnable()
    {
        dialImg.transform.localEulerAngles = Vector3.zero;
    }

    void OnDisable()
    {
        // Killing with completion finishes a spin still running when the view closes. Its
        // OnComplete then still grants the prize and re-enables the buttons.
        dialImg.transform.DOKill(true);
    }

    public void Close()
    {
        soundManager.SoundUIQuit();
        this.gameObject.SetActive(false);
    }

    public void Dial()
    {
        soundManager.SoundUIClick();

        if (ZGameDataMgr._warehouseDataMgr.gameMoney >= price)
        {
            ZGameDataMgr._warehouseDataMgr.MinusGameMoney(price);
            // A paid spin skips the ad and calls the ad handler with a completed state, so both
            // paths share one reward flow.
            OnRewardedAdCompleted(AdFinishState.ADState_RewardedAdCompleted);
        }
        else
        {
            viewManager.ShowPrompt(ConfigFileMgr.GetContentByKey("NoEnoughMoney"));
        }
    }

    public void DialAD()
    {
        soundManager.SoundUIClick();

        GalvelioAdManager.instance.SetAdsFinishedListener(OnRewardedAdCompleted);
        GalvelioAdManager.instance.ShowRewardedAd();
    }

    void OnRewardedAdCompleted(AdFinishState state)
    {
        if (state == AdFinishState.ADState_RewardedAdCompleted)
        {
            soundManager.SoundDial();

            // Both buttons stay locked until the tween's OnComplete, so a second spin cannot start
            // mid-rotation.
            btn1.interactable = false;
            btn2.interactable = false;

            ZGameDataMgr._achievementMgr.CompleteAchievement(AchievementType.TURNTABLE_USED, 1);
            
            // Cal results
            int incomeTimes = 0;
            int incomeMoney = 0;
            // Random.Range with ints excludes the max, so r runs from 1 to 99. Segment 0 gets
            // 86-99 (14 of 99), 1 gets 78-85, 2 gets 48-77, 3 gets 43-47, 4 gets 13-42 and 5 gets
            // 1-12.
            int r = Random.Range(1, 100);
            if (r > 85)
            {
                incomeTimes = 0;
            }
            else if (r > 77)
            {
                incomeTimes = 1;
                incomeMoney = 20;
            }
            else if (r > 47)
            {
                incomeTimes = 2;
            }
            else if (r > 42)
            {
                incomeTimes = 3;
                incomeMoney = 30;
            }
            else if (r > 12)
            {
                incomeTimes = 4;
                incomeMoney = 10;
            }
            else
            {
                incomeTimes = 5;
            }

            //rotate
            int angle = cyclesNum * 360 + incomeTimes * 60;
            dialImg.transform.DORotate(new Vector3(0, 0, angle), duration, RotateMode.FastBeyond360).SetEase(Ease.OutCubic).
                OnComplete(() =>
                {
                    btn1.interactable = true;
                    btn2.interactable = true;
                    // Segments 0 and 5 give boost items 500 and 502, and segment 2 gives game
                    // coins. Segments 1, 3 and 4 pay the incomeMoney chosen above (20, 30 and 10).
                    if (incomeTimes == 0)
                    {
                        ZGameDataMgr._boostMgr.RewardBoostItem(500);

                        viewManager.ShowPrompt(string.Format(ConfigFileMgr.GetContentByKey("GainBoost"), 2));
                    }
                    else if(incomeTimes == 5)
                    {
                        ZGameDataMgr._boostMgr.RewardBoostItem(502);

                        viewManager.ShowPrompt(string.Format(ConfigFileMgr.GetContentByKey("GainBoost"), 4));
                    }
                    else if (incomeTimes == 2)
                    {
                        BigNumber elevatorExtraction = ZGameDataMgr._elevatorDataMgr.GetExtractionByID(mainView.area);
                        BigNumber shaftExtraction = ZGameDataMgr._shaftDataMgr.GetExtractionByID(mainView.area);
                        BigNumber warehouseExtraction = ZGameDataMgr._warehouseDataMgr.GetExtractionByID(mainView.area);
                        BigNumber extraction = BigNumber.Min(elevatorExtraction, shaftExtraction, warehouseExtraction);
                        // If any stage extracts nothing, the reward base is forced to a plain zero
                        // with number 0 and units 1.
                        if (elevatorExtraction.number == 0 || shaftExtraction.number == 0 || warehouseExtraction.number == 0)
                        {
                            extraction.number = 0;
                            extraction.units = 1;
                        }
                        // The coin reward is the smallest of the three stages' extraction,
                        // multiplied by 360 and by the current boost effect.
                        BigNumber money = extraction.Multiply(360 * ZGameDataMgr._boostMgr.GetBoostEffect());
                        ZGameDataMgr._warehouseDataMgr.PlusGameCoin(money);
                        viewManager.ShowPrompt(string.Format(ConfigFileMgr.GetContentByKey("GetGameCoin"), money.ToString()));
                        viewManager.ShowGoldEffect();
                    }
                    else
                    {
                        ZGameDataMgr._warehouseDataMgr.PlusGameMoney(incomeMoney);
                        viewManager.ShowPrompt(string.Format(ConfigFileMgr.GetContentByKey("GetGameMoney"), incomeMoney));
                        viewManager.ShowDiamondEffect();
                    }
                });
        }
    }
}
