using UnityEngine;

namespace EasyMobile
{
    /// <summary>
    /// The game's ad manager, placed in the launch scene and kept across scene loads. It shows
    /// rewarded ads (through BUAdManager on the Chinese version when its video is ready, else
    /// through the ad service) and reports each shown ad once to the current listener.
    /// </summary>
    public class GalvelioAdManager : MonoBehaviour
    {
        public delegate void AD_FINISH_STATE(AdFinishState state);

        public static GalvelioAdManager instance;

        public string Appsflyer_key = "";

        /// <summary>
        /// True once the manager has started; the offline reward and the dial wait for it.
        /// </summary>
        public bool isGetDate = false;

        private AD_FINISH_STATE _listener;
        // Set while a shown ad has not reported yet, so each ad reaches the listener once.
        private bool _adShowing = false;

        void Awake()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            Advertising.RewardedAdCompleted += OnRewardedAdCompleted;
            Advertising.RewardedAdSkipped += OnRewardedAdSkipped;
        }

        /// <summary>
        /// Starts the device-time check; the verdict of the checks before this launch becomes
        /// "player_cheat", which keeps the offline, sign-in and dial rewards away.
        /// </summary>
        void Start()
        {
            AppsflyerMgr.Initialize();
            UserDefault.getInstance().setBoolForKey("player_cheat", !InternetSyn.isHonestPlayer());
            new InternetSyn().synTimeLegal();
            isGetDate = true;
        }

        void OnDestroy()
        {
            Advertising.RewardedAdCompleted -= OnRewardedAdCompleted;
            Advertising.RewardedAdSkipped -= OnRewardedAdSkipped;
        }

        /// <summary>
        /// Replaces the previous listener.
        /// </summary>
        public void SetAdsFinishedListener(AD_FINISH_STATE listener)
        {
            _listener = listener;
        }

        /// <summary>
        /// Ready when ShowRewardedAd has a video to show: BU's on the Chinese version, else the
        /// ad service's.
        /// </summary>
        public bool isRewardedReady()
        {
            if (BUAdManager.isChineseVersion && BUAdManager.isBUAdRewardedReady)
            {
                return true;
            }
            return Advertising.IsRewardedAdReady();
        }

        public void ShowRewardedAd()
        {
            _adShowing = true;
            if (BUAdManager.isChineseVersion && BUAdManager.isBUAdRewardedReady)
            {
                BUAdManager.ShowRewardedAd();
            }
            else
            {
                Advertising.ShowRewardedAd();
            }
        }

        /// <summary>
        /// Counts one watched ad for the achievements, then tells the listener the ad completed.
        /// </summary>
        public void OnRewardedAdCompleted(RewardedAdNetwork network, AdLocation location)
        {
            if (!_adShowing)
            {
                return;
            }
            _adShowing = false;
            ZGameDataMgr._achievementMgr.CompleteAchievement(AchievementType.WATCH_ADS, 1);
            if (_listener != null)
            {
                _listener(AdFinishState.ADState_RewardedAdCompleted);
            }
        }

        /// <summary>
        /// Reports an ad closed before it completed; after a completion it does nothing.
        /// </summary>
        public void OnRewardedAdClosed()
        {
            if (!_adShowing)
            {
                return;
            }
            _adShowing = false;
            if (_listener != null)
            {
                _listener(AdFinishState.ADState_RewardedAdSkipped);
            }
        }

        private void OnRewardedAdSkipped(RewardedAdNetwork network, AdLocation location)
        {
            OnRewardedAdClosed();
        }

        public void ShowTapJoyPlacement(ADLocation location)
        {
            Tapjoy.TJPlacement.CreatePlacement(location.ToString()).ShowContent();
        }
    }
}
