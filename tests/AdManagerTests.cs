/*
 * Drives rewarded ads through GalvelioAdManager and BUAdManager on the shared Game fixture,
 * stepping frames with game.Step so the ad service can answer. The constructor turns the
 * Chinese-version flag off and routes every finish state the manager reports into states, a fresh
 * list for each test because xUnit builds the class anew per test. The watched count is read from
 * the WATCH_ADS achievement's progress, and tests compare it before and after an ad.
 */
using System.Collections.Generic;
using EasyMobile;
using Xunit;

namespace Tests
{
    [Collection("Game")]
    public class AdManagerTests
    {
        readonly GameFixture game;
        readonly List<AdFinishState> states = new List<AdFinishState>();

        public AdManagerTests(GameFixture fixture)
        {
            game = fixture;
            // Tests that switch this flag on set it back off before asserting, so a failed assert
            // cannot leave it on. The constructor resets it for the next test too.
            BUAdManager.isChineseVersion = false;
            GalvelioAdManager.instance.SetAdsFinishedListener(states.Add);
        }

        static BigNumber WatchedAds()
        {
            BigNumber watched = new BigNumber();
            // SetNumber copies the value, so later progress on the achievement does not move this
            // snapshot.
            watched.SetNumber(ZGameDataMgr._achievementMgr.GetAchievemenList()[AchievementType.WATCH_ADS].completed);
            return watched;
        }

        [Fact]
        public void ACompletedAdReachesTheListenerOnceAndCountsAsWatched()
        {
            BigNumber before = WatchedAds();
            GalvelioAdManager.instance.ShowRewardedAd();
            // Three frames let the service report completion before the close arrives.
            game.Step(3);
            GalvelioAdManager.instance.OnRewardedAdClosed();

            Assert.Equal(new[] { AdFinishState.ADState_RewardedAdCompleted }, states);
            // The watched count must differ from before by exactly 1.
            Assert.Equal("1", WatchedAds().MinusNoChange(before).ToString());
        }

        [Fact]
        public void OnTheChineseVersionTheAdServiceStandsInWhileBUsVideoIsNotReady()
        {
            ViewManager views = game.Find<ViewManager>();
            views.OpenADBoost();
            AdBoostView view = views.AdBoost.GetComponent<AdBoostView>();
            // With BU's video reported not ready, the view is expected to fall back on the ad
            // service: the button stays usable and does not show the NoVideo text.
            BUAdManager.isChineseVersion = true;
            BUAdManager.isBUAdRewardedReady = false;
            game.Step(2);
            BUAdManager.isChineseVersion = false;
            Assert.True(view.adBtn.interactable);
            Assert.NotEqual(ConfigFileMgr.GetContentByKey("NoVideo"), view.adBtnText.text);
            view.Close();
        }

        /// <summary>
        /// BU's SDK is made only on iOS with a Chinese system language: elsewhere setting the user
        /// and loading a video, as the retry after a failed load does, do nothing.
        /// </summary>
        [Fact]
        public void WithoutBUsSDKSettingTheUserAndLoadingAVideoDoNothing()
        {
            Assert.Null(Record.Exception(() => BUAdManager.SetUserID("player")));
            BUAdManager.isChineseVersion = true;
            BUAdManager.isBUAdRewardedReady = false;
            // Record.Exception catches any throw, so the flag is reset before the asserts run.
            System.Exception loading = Record.Exception(() => BUAdManager.LoadRewardedAd());
            BUAdManager.isChineseVersion = false;
            Assert.Null(loading);
            Assert.False(BUAdManager.isBUAdRewardedReady);
        }

        [Fact]
        public void AnAdClosedBeforeCompletingReportsOnlyTheOtherState()
        {
            BigNumber before = WatchedAds();
            GalvelioAdManager.instance.ShowRewardedAd();
            // Closing right after showing, before any frame, means the service has not yet
            // reported completion.
            GalvelioAdManager.instance.OnRewardedAdClosed();
            // The service's completion that arrives after the close is not reported.
            game.Step(3);

            Assert.Equal(new[] { AdFinishState.ADState_RewardedAdSkipped }, states);
            Assert.Equal(before.ToString(), WatchedAds().ToString());
        }
    }
}
