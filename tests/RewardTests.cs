/*
 * Checks the rewards a player gets away from production: offline earnings, the offline-time
 * bookkeeping in the saved preferences, the daily sign-in and its seven-day cycle, the clock check
 * against a time server, the lucky dial's draw and payout, and the dial-spin achievement. Saved
 * state lives in UserDefault keys, and the tests write those keys directly to set up a case. They
 * then restore the keys, the views and the managers they changed, so that later tests in the
 * shared fixture start clean. A dial's draw is fixed by reseeding Unity's Random with a seed found
 * for the wanted number. Ad-paid rewards arrive only after a few frames are stepped.
 */
using System;
using System.Collections.Generic;
using Daytime;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    [Collection("Game")]
    public class RewardTests
    {
        readonly GameFixture game;
        const MineType Mine1 = MineType.Gold;

        public RewardTests(GameFixture fixture)
        {
            game = fixture;
            // Every test here runs with the guide flag already set.
            Prefs.setBoolForKey("player_guide", true);
        }

        ViewManager Views => game.Find<ViewManager>();
        static UserDefault Prefs => UserDefault.getInstance();
        static int Diamonds => ZGameDataMgr._warehouseDataMgr.gameMoney;
        /// <summary>
        /// Coins uses the same number × 1000^(units − 1) scaling as ProductionSetup.Value.
        /// </summary>
        static double Coins => Value(ZGameDataMgr._warehouseDataMgr.gameCoin);
        static double Value(BigNumber b) => b.number * Math.Pow(1000, b.units - 1);
        /// <summary>
        /// Fills the config text for key with arg, so that prompts can be compared with the exact
        /// message the game builds.
        /// </summary>
        static string Text(string key, object arg) => string.Format(ConfigFileMgr.GetContentByKey(key), arg);

        static string LastPrompt(ViewManager views)
        {
            Transform prompts = views.promptContent;
            // Prompts are added as children of promptContent, so the last child holds the most
            // recent message.
            return prompts.GetChild(prompts.childCount - 1).GetComponent<PromptView>().infoText.text;
        }

        static int BoostCount(int id)
        {
            BoostItem item;
            // An id with no entry counts as zero boosts.
            return ZGameDataMgr._boostMgr.boostItems.TryGetValue(id, out item) ? item.count : 0;
        }

        // Managers on Mine1's stages where there are none, so that it earns; gives what takes them off.
        static Action Staff()
        {
            List<ShaftItem> shafts = new List<ShaftItem>();
            ZGameDataMgr._shaftDataMgr.GetShaftDataList(Mine1, ref shafts);
            Action undo = () => { };
            // dynamic lets the three different stage managers share one loop, since they all have
            // the same method names. Each stage is paired with the index where its manager goes.
            foreach (var (stage, at) in new (dynamic, int)[] { (ZGameDataMgr._shaftDataMgr, shafts[0].index),
                (ZGameDataMgr._elevatorDataMgr, ZGameDataMgr._elevatorDataMgr.GetElevatorByID(Mine1).index),
                (ZGameDataMgr._warehouseDataMgr, ZGameDataMgr._warehouseDataMgr.GetWarehouseByID(Mine1).index) })
            {
                // A stage that already has a manager is left alone and adds nothing to undo. If
                // all three are staffed, undo does nothing.
                if (stage.GetManagerItem(Mine1, at) == null)
                {
                    ManagerItem m = null;
                    stage.AddNewHireManager(Mine1, ref m);
                    stage.AssignedManager(Mine1, m, at);
                    // m and stage are both scoped to this iteration. Each removal added to undo
                    // therefore reaches its own stage and its own new manager.
                    undo += () => stage.RemoveManager(Mine1, m);
                }
            }
            return undo;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void OfflineEarningsPayTheSlowestStageForTheTimeAwayOnceOrTwiceWithAnAd(bool withAd)
        {
            ViewManager views = Views;
            // The logout stamp is deleted, so only the stored 3600 seconds count as time away.
            Prefs.DeleteKey("Player_Logout_Time1");
            Prefs.setIntegerForKey("Player_Offline_Sec1", 3600);
            Action unstaff = Staff();
            // The mine can earn only as fast as its slowest stage. That rate is read while all
            // three stages have managers.
            BigNumber rate = BigNumber.Min(ZGameDataMgr._elevatorDataMgr.GetExtractionByID(Mine1),
                ZGameDataMgr._shaftDataMgr.GetExtractionByID(Mine1), ZGameDataMgr._warehouseDataMgr.GetExtractionByID(Mine1));
            // 360 is a tenth of the 3600 seconds, the same tenth used for idle income. A rate of
            // 5/s with a boost effect of 1 gives 1800.
            BigNumber reward = rate.Multiply(360 * ZGameDataMgr._boostMgr.GetBoostEffect());
            views.OpenOfflineView();
            // The reward is fixed when the window opens: with the managers gone nothing else moves.
            unstaff();
            OfflineGainView view = views.offlineView.GetComponent<OfflineGainView>();
            Assert.True(reward.IsBiggerThanZero() && reward.ToString() == view.rewardText.text);
            Assert.Equal("1h 0m 0s", view.timeText.text);

            double before = Coins;
            if (withAd)
            {
                view.CollectWithAd();
                // Right after the ad is started nothing has been paid; the two frames then let the
                // doubled reward arrive.
                Assert.Equal(before, Coins);
                game.Step(2);
            }
            else
            {
                view.Collect();
            }

            // While the ad plays, frames run: what the mine delivers then may come on top.
            double expected = Value(reward) * (withAd ? 2 : 1);
            // Without the ad, the gain must match the reward to about a billionth. With the ad, up
            // to a quarter more is allowed.
            Assert.InRange(Coins - before, expected * (1 - 1e-9), expected + (withAd ? expected / 4 : expected * 1e-9));
            // Collecting brings the stored offline time for mine 1 to zero and closes the window.
            // The sign-in window is also hidden, so it does not stay open for later tests.
            Assert.Equal(0, ZGameDataMgr.GetOfflineSecTime(Mine1));
            Assert.False(views.offlineView.activeSelf);
            views.sign.SetActive(false);
        }

        [Theory]
        [InlineData(200000, 100000, 259200, true)]   // capped at three days
        [InlineData(0, 3600, 3600, true)]
        [InlineData(10, 10, 20, true)]
        [InlineData(0, 20, 20, true)]
        [InlineData(0, 10, 10, false)]               // the window needs more than 15 s
        [InlineData(500, null, 500, false)]          // no stamp: the stored total, no window
        [InlineData(500, -3600, 500, false)]         // a stamp ahead of the clock is kept
        public void OfflineTimeAddsTheStampToTheStoredTotal(int stored, int? away, int seconds, bool window)
        {
            // Crystal uses the key suffix 5, just as Gold used 1 above. Each case sets the stored
            // total and replaces the stamp from scratch.
            Prefs.setIntegerForKey("Player_Offline_Sec5", stored);
            Prefs.DeleteKey("Player_Logout_Time5");
            if (away != null)
            {
                // The stamp is written as the current time minus away seconds. A negative away
                // places it in the future.
                Prefs.setStringForKey("Player_Logout_Time5", DateTime.Now.AddSeconds(-away.Value).ToString());
            }

            // The expected seconds are the stored total plus the stamp's age, up to 259200 (three
            // days). Case (10, 10) gives 20 and opens the window. Case (0, 10) gives 10, which is
            // too short.
            Assert.Equal(window, ZGameDataMgr.EnableShowLoginReward(MineType.Crystal));
            Assert.InRange(ZGameDataMgr.GetOfflineSecTime(MineType.Crystal), seconds, seconds + 2);
            // Reading the time uses up the stamp unless it lies ahead of the clock. With away
            // null, the lifted comparison away < 0 is false, so the key must read empty.
            Assert.Equal(away < 0, Prefs.getStringForKey("Player_Logout_Time5") != "");
            // A second read gives the same total, so the stamp's age is not added twice.
            Assert.InRange(ZGameDataMgr.GetOfflineSecTime(MineType.Crystal), seconds, seconds + 2);
            // The reward-collected call for Crystal ends each case.
            ZGameDataMgr.GetOfflineRewardSuc(MineType.Crystal);
        }

        // The sign data saved as of a day and a last login, loaded as at launch.
        static SignRewardMgr LoadSign(int day, bool signed, DateTime lastLogin)
        {
            Prefs.setIntegerForKey("Player_Sign_Reward", day);
            Prefs.setBoolForKey("Player_Sign_Reward_Flag", signed);
            Prefs.setStringForKey("Player_Login_Time", lastLogin.ToString());
            SignRewardMgr mgr = new SignRewardMgr();
            // A new manager is used so that LoadDataMgr reads the three keys just written, the way
            // it does at launch, without touching the live one.
            mgr.LoadDataMgr();
            return mgr;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheDailySignInOpensOnTheNextDayAndPaysItsRewardOnce(bool withAd)
        {
            ViewManager views = Views;
            views.sign.SetActive(false);
            Prefs.setIntegerForKey("Player_Offline_Sec1", 0);
            Prefs.setBoolForKey("player_cheat", false);
            // Day 3 signed, last login yesterday: the manager should load as day 4, not yet
            // signed. The offline total is zeroed and the cheat flag is cleared, so the only
            // window that matters is the sign-in.
            ZGameDataMgr._signRewardMgr = LoadSign(3, true, DateTime.Now.AddDays(-1));
            // Joining the game again: the mine opens the sign-in window for day 4.
            SceneManager.LoadScene("Mine1");
            game.Step(2);
            views = Views;
            views.offlineView.SetActive(false);
            LoginSignView sign = views.sign.GetComponent<LoginSignView>();
            Assert.True(views.sign.activeSelf);
            // The seven values and labels come from the sign-in table. Only the first three days
            // have a stamp, and day 4's button is the one enabled.
            Assert.Equal(new[] { "X10", "X10", "X15", "X15", "X20", "X25", "X50" }, Array.ConvertAll(sign.valueTexts, t => t.text));
            Assert.Equal("Day 7", sign.dayTexts[6].text);
            Assert.Equal(new[] { true, true, true, false, false, false, false }, Array.ConvertAll(sign.signedImgs, i => i.gameObject.activeSelf));
            Assert.True(sign.btns[3].interactable);

            int before = Diamonds;
            if (withAd)
            {
                sign.ADSignClick();
                // Nothing is paid until the ad result arrives, which takes the two frames. The ad
                // then pays 30, twice the plain 15.
                Assert.Equal(before, Diamonds);
                game.Step(2);
            }
            else
            {
                sign.SignClick();
            }
            Assert.Equal(before + (withAd ? 30 : 15), Diamonds);
            Assert.Equal(Text("GetGameMoney", withAd ? 30 : 15), LastPrompt(views));
            Assert.True(sign.signedImgs[3].gameObject.activeSelf);
            Assert.False(sign.btns[3].interactable);

            // Signed once a day.
            sign.SignClick();
            sign.ADSignClick();
            game.Step(2);
            Assert.Equal(before + (withAd ? 30 : 15), Diamonds);
            Assert.True(ZGameDataMgr._signRewardMgr.signed);
            Assert.Equal(4, ZGameDataMgr._signRewardMgr.loginDay);
            sign.Close();
            // The login time is set to now, so later scene loads in the fixture do not open the
            // sign-in again.
            Prefs.setStringForKey("Player_Login_Time", DateTime.Now.ToString());
        }

        // A new run of the game as far as the launch scene's ad manager, which starts the time
        // check; waits until the check has ended.
        GameObject Launch()
        {
            // Output is marked before launch, so AwaitTimeCheck only looks at lines written by
            // this launch's time check.
            int from = game.Output.Length;
            GameObject manager = new GameObject("GalvelioAdManager");
            manager.AddComponent<EasyMobile.GalvelioAdManager>();
            game.Step(1);
            game.AwaitTimeCheck(from);
            // The verdict is stored on the main thread.
            game.Step(2);
            return manager;
        }

        [Theory]
        [InlineData(0, true)]
        [InlineData(-1, true)]                       // the device's clock is behind: allowed
        [InlineData(2, false)]                       // two days ahead of the time server
        public void AClockADayAheadOfTheTimeServerKeepsTheRewardsAwayFromTheNextLaunch(int daysAhead, bool honest)
        {
            // The server reports now minus daysAhead days. For daysAhead 2, the device looks two
            // days ahead of the server; for -1, it looks behind.
            DaytimeServer server = new DaytimeServer(() => DateTime.Now.AddDays(-daysAhead));
            server.Start();
            // The old port is kept and the client is pointed at this local server. Both are
            // restored at the end.
            int port = InternetSyn.Port;
            InternetSyn.Port = server.Port;
            EasyMobile.GalvelioAdManager running = EasyMobile.GalvelioAdManager.instance;
            Prefs.DeleteKey(InternetSyn._CHANGE_DEVICE_TIME);
            Prefs.setBoolForKey("player_cheat", false);
            GameObject first = Launch();
            // The first launch only records the verdict. The cheat flag stays false, while
            // isHonestPlayer already shows the result.
            Assert.False(Prefs.getBoolForKey("player_cheat"));
            Assert.Equal(honest, InternetSyn.isHonestPlayer());

            // The next launch, with the sign-in due, opens the mine.
            GameObject second = Launch();
            ZGameDataMgr._signRewardMgr = LoadSign(3, true, DateTime.Now.AddDays(-1));
            SceneManager.LoadScene("Mine1");
            game.Step(2);
            ViewManager views = Views;
            // At the next launch the flag follows the stored verdict. For a player flagged as
            // dishonest, the mine then opens neither the sign-in nor the offline window and hides
            // the dial button.
            Assert.Equal(!honest, Prefs.getBoolForKey("player_cheat"));
            Assert.Equal(honest, views.sign.activeSelf || views.offlineView.activeSelf);
            Assert.Equal(honest, views.dialBtn.activeSelf);

            views.sign.SetActive(false);
            views.offlineView.SetActive(false);
            // Cleanup removes both launch objects, puts back the ad manager instance that was
            // running before, stops the server and restores the port. It also clears the verdict
            // and the cheat flag and sets the login time to now.
            UnityEngine.Object.Destroy(first);
            UnityEngine.Object.Destroy(second);
            EasyMobile.GalvelioAdManager.instance = running;
            server.Stop();
            InternetSyn.Port = port;
            Prefs.DeleteKey(InternetSyn._CHANGE_DEVICE_TIME);
            Prefs.setBoolForKey("player_cheat", false);
            Prefs.setStringForKey("Player_Login_Time", DateTime.Now.ToString());
        }

        [Theory]
        [InlineData(3, true, 1, 4, false)]
        [InlineData(7, true, 1, 1, false)]           // the cycle wraps after day 7
        [InlineData(3, true, 0, 3, true)]            // the same day: still signed
        [InlineData(3, false, 5, 3, false)]          // an unsigned day waits
        [InlineData(3, true, 5, 4, false)]           // several days away: one step only
        [InlineData(3, true, -1, 4, false)]          // signed on the last day of last year
        public void TheSignInDayMovesOnOnlyAfterASignedDay(int day, bool signed, int daysAgo, int expectedDay, bool expectedSigned)
        {
            // The real login time is saved and restored, because LoadSign overwrites it.
            string loginTime = Prefs.getStringForKey("Player_Login_Time");
            // A negative daysAgo chooses 23:00 on 31 December of the last year. That tests a step
            // across the year's end, not just a day count.
            DateTime last = daysAgo >= 0 ? DateTime.Now.AddDays(-daysAgo) : new DateTime(DateTime.Now.Year - 1, 12, 31, 23, 0, 0);

            SignRewardMgr mgr = LoadSign(day, signed, last);

            Assert.Equal(expectedDay, mgr.loginDay);
            Assert.Equal(expectedSigned, mgr.signed);
            Prefs.setStringForKey("Player_Login_Time", loginTime);
            // LoadSign wrote this case's values into the same keys the live manager uses, so the
            // live manager is saved again afterwards.
            ZGameDataMgr._signRewardMgr.SaveDataMgr();
        }

        // A seed that makes the dial's draw (Random.Range(1, 100)) come out as r.
        static int SeedFor(int r)
        {
            // The loop runs until a seed yields r. Random.Range with int arguments excludes its
            // maximum, so r must be in 1..99 or the loop never ends.
            for (int seed = 0; ; seed++)
            {
                // Each try reseeds the generator. The caller must therefore call InitState again
                // with the returned seed, so that the dial's own draw repeats the same number.
                UnityEngine.Random.InitState(seed);
                if (UnityEngine.Random.Range(1, 100) == r)
                {
                    return seed;
                }
            }
        }

        DialView OpenDial()
        {
            // One frame lets the dial view open before its component is used.
            Views.OpenDialView();
            game.Step(1);
            return Views.dial.GetComponent<DialView>();
        }

        [Theory]
        [InlineData(true, 20)]
        [InlineData(false, 20)]                      // the ad spin costs nothing
        [InlineData(true, 19)]                       // too few diamonds: a prompt, no spin
        public void TheLuckyDialPaysItsRewardWhenTheSpinEnds(bool paid, int diamonds)
        {
            DialView dial = OpenDial();
            // Every diamond is taken away and then the wanted count is added, so the balance
            // equals diamonds exactly.
            ZGameDataMgr._warehouseDataMgr.MinusGameMoney(Diamonds);
            ZGameDataMgr._warehouseDataMgr.PlusGameMoney(diamonds);
            UnityEngine.Random.InitState(SeedFor(30));       // 10 diamonds

            if (paid)
            {
                dial.Dial();
            }
            else
            {
                dial.DialAD();
                game.Step(2);
            }

            // With 19 diamonds, the paid spin only shows the not-enough prompt. The balance and
            // the button do not change.
            if (diamonds < 20)
            {
                Assert.Equal(diamonds, Diamonds);
                Assert.Equal(ConfigFileMgr.GetContentByKey("NoEnoughMoney"), LastPrompt(Views));
                Assert.True(dial.btn1.interactable);
                dial.Close();
                return;
            }
            // A paid spin costs 20, so 20 diamonds leave 0. The ad spin leaves the full 20.
            int left = paid ? 0 : diamonds;
            Assert.Equal(left, Diamonds);
            Assert.False(dial.btn1.interactable);
            // The reward lands between 2.8 s and 3.1 s after the spin starts. Until then the spin
            // button stays disabled.
            game.Run(2.8f);
            Assert.Equal(left, Diamonds);
            game.Run(0.3f);
            Assert.Equal(left + 10, Diamonds);
            Assert.Equal(Text("GetGameMoney", 10), LastPrompt(Views));
            Assert.True(dial.btn1.interactable && dial.btn2.interactable);
            Assert.Equal(5 * 360 + 4 * 60, dial.dialImg.transform.localEulerAngles.z, 3);
            dial.Close();
        }

        [Theory]
        [InlineData(86, 0, 500)]                     // x2 boost
        [InlineData(85, 20, 0)]
        [InlineData(78, 20, 0)]
        [InlineData(77, 0, 0)]                       // coins
        [InlineData(48, 0, 0)]
        [InlineData(47, 30, 0)]
        [InlineData(43, 30, 0)]
        [InlineData(42, 10, 0)]
        [InlineData(13, 10, 0)]
        [InlineData(12, 0, 502)]                     // x4 boost
        public void TheDialsDrawPicksItsReward(int r, int diamonds, int boost)
        {
            DialView dial = OpenDial();
            ZGameDataMgr._warehouseDataMgr.PlusGameMoney(20);
            // Both boost counts are taken before the spin, so each check counts only what this
            // draw added.
            int before = Diamonds, boosts500 = BoostCount(500), boosts502 = BoostCount(502);
            UnityEngine.Random.InitState(SeedFor(r));

            // The draws fall into ranges, and each pair of cases sits at the two ends of one
            // range. 86 and up gives boost 500; 78–85 gives 20 diamonds; 48–77 gives coins; 43–47
            // gives 30; 13–42 gives 10; 12 and below gives boost 502.
            dial.Dial();
            game.Run(3.1f);
            dial.Close();

            // The paid spin's 20 is always taken away. The prompt's ending names the kind of
            // reward.
            Assert.Equal(before - 20 + diamonds, Diamonds);
            Assert.Equal(boosts500 + (boost == 500 ? 1 : 0), BoostCount(500));
            Assert.Equal(boosts502 + (boost == 502 ? 1 : 0), BoostCount(502));
            Assert.EndsWith(boost != 0 ? "boost!" : diamonds != 0 ? "diamonds!" : "coins!", LastPrompt(Views));
        }

        [Fact]
        public void ClosingTheDialMidSpinEndsTheSpinAndPays()
        {
            DialView dial = OpenDial();
            ZGameDataMgr._warehouseDataMgr.PlusGameMoney(20);
            int before = Diamonds;
            // Before is read after the 20 are added, so paying 20 and then winning 20 must leave
            // the balance back at before.
            UnityEngine.Random.InitState(SeedFor(80));      // 20 diamonds
            dial.Dial();
            game.Run(1);

            // Closing after 1 s of the spin ends it and pays the reward at once. Both buttons are
            // then enabled.
            dial.Close();

            Assert.Equal(before, Diamonds);
            Assert.True(dial.btn1.interactable && dial.btn2.interactable);
            Views.OpenDialView();
            // Opened again, the dial is back at angle 0. Three more seconds pay nothing more,
            // which shows the closed spin is not still running.
            Assert.Equal(0, dial.dialImg.transform.localEulerAngles.z);
            game.Run(3);
            Assert.Equal(before, Diamonds);
            dial.Close();
        }

        AchievementCellView OpenAchievements(AchievementType type)
        {
            Views.OpenAchievement();
            // The test steps one frame per achievement, plus two, before it looks for the cells.
            game.Step(ZGameDataMgr._achievementMgr.GetAchievemenList().Count + 2);
            foreach (Transform t in Views.achievement.GetComponent<AchievementView>().content.transform)
            {
                if (t.GetComponent<AchievementCellView>().info.type == type)
                {
                    return t.GetComponent<AchievementCellView>();
                }
            }
            // Null means no cell of that type was found.
            return null;
        }

        [Fact]
        public void AchievementsFollowTheDialAndPayTheirDiamondsWithOrWithoutAnAd()
        {
            // The saved progress is deleted and loaded again, so the dial achievement starts at
            // its first tier.
            Prefs.DeleteKey("Player_Achievement_Key");
            ZGameDataMgr._achievementMgr.LoadDataMgr();
            AchievementType type = AchievementType.TURNTABLE_USED;
            DialView dial = OpenDial();
            ZGameDataMgr._warehouseDataMgr.PlusGameMoney(20);
            // A single paid spin, closed at once, is paid and counts as one use of the dial.
            dial.Dial();
            dial.Close();

            AchievementCellView cell = OpenAchievements(type);
            Assert.Equal("1/1", cell.cond.text);
            Assert.Equal("X5", cell.rewardValue.text);
            Assert.False(cell.adImage.activeSelf);
            int before = Diamonds;
            // The first tier pays 5 with no ad. The cell then moves to the next tier at 1 of 5,
            // which needs an ad and stays disabled until it is reached.
            cell.GetReward();
            Assert.Equal(before + 5, Diamonds);
            // The next tier: 5 spins, 10 diamonds after an ad.
            Assert.Equal("1/5", cell.cond.text);
            Assert.True(cell.adImage.activeSelf);
            Assert.False(cell.btn.interactable);
            Views.achievement.GetComponent<AchievementView>().Close();

            // Four more recorded uses make 5 of 5, which enables the button.
            ZGameDataMgr._achievementMgr.CompleteAchievement(type, 4);
            cell = OpenAchievements(type);
            Assert.True(cell.btn.interactable);
            // The ad tier pays only after the two frames. It adds 10, for a total of 15 since
            // before, and the cell moves on to 5 of 20 with a reward of 20.
            cell.GetReward();
            Assert.Equal(before + 5, Diamonds);
            game.Step(2);
            Assert.Equal(before + 15, Diamonds);
            Assert.Equal("5/20", cell.cond.text);
            Assert.Equal("X20", cell.rewardValue.text);
            Views.achievement.GetComponent<AchievementView>().Close();
        }
    }
}
