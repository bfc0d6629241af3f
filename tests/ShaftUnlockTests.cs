/*
 * Buys shafts in the current mine through its lock view, pays and waits out the barrier that stops
 * the shaft list at set counts, loads a barrier saved mid-countdown, and checks that mines keep
 * separate shafts. Shaft indices start at 100000, so the next shaft is 100000 + Count: with 3
 * shafts the lock offers 100003. Helpers set coins to the next cost plus a known remainder, so the
 * balance left can be asserted. The tests read the current count and barrier rather than assume a
 * fresh mine, because the shared game carries earlier tests' shafts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.ProductionSetup;

namespace Tests
{
    [Collection("Game")]
    public class ShaftUnlockTests
    {
        readonly GameFixture game;
        readonly MainView main;

        public ShaftUnlockTests(GameFixture fixture)
        {
            game = fixture;
            main = Ready(game);
        }

        int Count => ZGameDataMgr._shaftDataMgr.GetShaftCount(main.area);

        BigNumber NextCost => LShaftManager.GetShaftItem(100000 + Count).unlockCost;

        /// <summary>
        /// Single throws unless exactly one direct child of the shaft list carries T, so the helper
        /// also asserts that the view is unique.
        /// </summary>
        T Child<T>() where T : Component => main.shaftContent.Cast<Transform>().Select(t => t.GetComponent<T>()).Single(c => c != null);

        ShaftItemView[] Views() => main.shaftContent.gameObject.GetComponentsInChildren<ShaftItemView>();

        /// <summary>Coins for the next shaft and 5 more, then the lock's button.</summary>
        ShaftLockView Unlock(bool pay = true)
        {
            SetCoins(NextCost.AddNoChange(new BigNumber(5, 1)));
            ShaftLockView lockView = Child<ShaftLockView>();
            if (pay)
            {
                lockView.UnlockClick();
                game.Step(2);
            }
            return lockView;
        }

        [Fact]
        public void UnlockingPaysForTheNextShaftAndShowsIt()
        {
            int count = Count;
            BigNumber cost = NextCost;
            ShaftLockView lockView = Unlock(false);
            Assert.Equal(cost.ToString(), lockView.valueText.text);
            Assert.True(lockView.unlockBtn.interactable);

            lockView.UnlockClick();
            game.Step(2);
            Assert.Equal(count + 1, Count);
            // Paying the cost plus 5 leaves 5 coins, compared to six decimal places.
            Assert.Equal(5, Value(Coins()), 6);
            ShaftItemView added = Views().Single(v => v.shaftIndex == count);
            Assert.Equal(count + 1, Views().Length);
            // The new shaft has the next index and starts at level 1. Its floor label counts from
            // 1, so shaft 0 shows "1".
            Assert.Equal((100000 + count, 1, (count + 1).ToString()), (added.shaftData.index, added.shaftData.level, added.floor.text));
            Assert.Equal(count + 1, main.elevator.GetComponent<ElevatorView>().shaftCount);
            // The lock offers the shaft after it, which the coins left do not pay for.
            Assert.Equal(NextCost.ToString(), lockView.valueText.text);
            Assert.False(lockView.unlockBtn.interactable);
        }

        [Fact]
        public void TooFewCoinsUnlockNothing()
        {
            int count = Count;
            SetCoins(NextCost.MinusNoChange(new BigNumber(1, 1)));
            ShaftLockView lockView = Child<ShaftLockView>();
            Assert.False(lockView.unlockBtn.interactable);
            lockView.UnlockClick();
            game.Step(2);
            Assert.Equal(count, Count);
            Assert.Equal(count, Views().Length);
        }

        [Fact]
        public void TheBarrierIsPaidCountsDownFinishesAndTheNextOneWaits()
        {
            BarrierItem barrier = ZGameDataMgr._barrierMgr.curBarrier;
            ShaftBarrierView view = Child<ShaftBarrierView>();
            // Barriers that other tests' shafts passed are left to end in a second.
            while (Count > barrier.index - 1)
            {
                // Each forced finish turns curBarrier, the same object, into the next stage with a
                // later index, until that stage is not behind the current count.
                barrier.ChangeState(BarrierStatus.Unlocking);
                barrier.timeSecond = 1;
                game.Run(1.5f);
            }
            // The barrier shows when the count is one below its index, and it stays hidden while
            // shafts are bought up to that point.
            while (Count < barrier.index - 1)
            {
                Assert.False(view.gameObject.activeSelf);
                Unlock();
            }
            (int id, int seconds, BigNumber cost) = (barrier.id, barrier.timeSecond, Copy(barrier.barrierCost));
            // The id, time and cost are read before paying, because finishing rewrites this same
            // barrier object with the next stage, as the id check further down shows.
            Assert.True(view.gameObject.activeSelf);
            Assert.Equal(BarrierStatus.Locked, barrier.state);
            Assert.Equal(cost.ToString(), view.valueTxt.text);

            SetCoins(cost.AddNoChange(new BigNumber(7, 1)));
            Assert.True(view.barrierBtn.interactable);
            view.BarrierClick();
            Assert.Equal(BarrierStatus.Unlocking, barrier.state);
            // Paying the cost plus 7 leaves 7 coins, and the button locks while the countdown
            // runs.
            Assert.Equal(7, Value(Coins()), 6);
            Assert.False(view.barrierBtn.interactable);

            game.Run(2.5f);
            // After 2.5 s the timer has lost 2 or 3 seconds, depending on how frames land, and the
            // label shows it as hours, minutes and seconds.
            Assert.InRange(barrier.timeSecond, seconds - 3, seconds - 2);
            Assert.Equal(CSharpUtils.SecondToHMS(barrier.timeSecond), view.timeTxt.text);
            game.Run(seconds);
            Assert.False(view.gameObject.activeSelf);
            Assert.Equal((id + 1, BarrierStatus.Locked), (barrier.id, barrier.state));

            // The next barrier shows once the shafts reach it, and only then.
            while (Count < barrier.index - 1)
            {
                Unlock();
            }
            Assert.True(view.gameObject.activeSelf);
            Assert.Equal(barrier.barrierCost.ToString(), view.valueTxt.text);
            // Buying one more shaft past the stage hides the barrier view again.
            Unlock();
            Assert.False(view.gameObject.activeSelf);
        }

        /// <summary>
        /// A barrier saved while unlocking counts the time away; one whose time ran out while
        /// away is finished and followed by the next.
        /// </summary>
        [Theory]
        [InlineData(100, 5, BarrierStatus.Unlocking)]
        [InlineData(20, 6, BarrierStatus.Locked)]
        public void ABarrierSavedWhileUnlockingCountsTheTimeAway(int left, int id, BarrierStatus state)
        {
            UserDefault prefs = UserDefault.getInstance();
            string saved = prefs.getStringForKey("barrier_info");
            string logout = prefs.getStringForKey("Player_Logout_Time");
            // Stage 5 is beyond what any test reaches; loading changes the table's own row.
            BarrierItem row = LBarrierManager.GetBarrierItemByID(5);
            // The saved row names stage 5 with the given seconds left. The logout time is set 30
            // seconds back with DateTime.ToString, so loading must subtract 30 seconds.
            prefs.setStringForKey("barrier_info", "5===" + left + "===1");
            prefs.setStringForKey("Player_Logout_Time", DateTime.Now.AddSeconds(-30).ToString());
            try
            {
                BarrierDataManager loaded = new BarrierDataManager();
                loaded.LoadDataMgr();
                Assert.Same(row, loaded.curBarrier);
                // With 20 left, the 30 seconds away outlast the timer, so the row has moved to id
                // 6 and is Locked. With 100 left it stays at 5 and Unlocking.
                Assert.Equal((id, state), (row.id, row.state));
                if (state == BarrierStatus.Unlocking)
                {
                    // 100 left minus 30 away is 70, and the range allows two more seconds for the
                    // test's own run.
                    Assert.InRange(row.timeSecond, left - 32, left - 30);
                }
            }
            finally
            {
                // The finally block puts the table row and both preferences back even when an
                // assertion fails, so later tests see stage 5 as the table had it.
                row.Copy(new BarrierItem(5, 21, 1800, new BigNumber(8, 5)));
                prefs.setStringForKey("barrier_info", saved);
                prefs.setStringForKey("Player_Logout_Time", logout);
            }
        }

        [Fact]
        public void ShaftsUnlockedInTwoMinesAreTheirOwn()
        {
            ZGameDataMgr._shaftDataMgr.UnlockShaftByIndex(MineType.Sapphire, 100001);
            ZGameDataMgr._shaftDataMgr.UnlockShaftByIndex(MineType.Crystal, 100001);
            ZGameDataMgr._shaftDataMgr.GetShaftItemByIDAndIndex(MineType.Sapphire, 100001).AddLevel(4);
            // Levelling Sapphire's shaft 100001 leaves Crystal's shaft and the table's own row at
            // level 1, so each mine holds its own shaft objects.
            Assert.Equal(1, ZGameDataMgr._shaftDataMgr.GetShaftItemByIDAndIndex(MineType.Crystal, 100001).level);
            Assert.Equal(1, LShaftManager.GetShaftItem(100001).level);
        }
    }
}
