/*
 * Exercises BoostMgr both through the running game, using the shared ZGameDataMgr instance and its
 * views, and on new BoostMgr objects. The constructor resets what the game tests rely on: each
 * running boost and the ad boost get one second left, elevator and warehouse managers are removed
 * and the shafts refreshed, and after game.Run(15) the elevator store is emptied. The game tests
 * then check the income multiplier, the boost icon and the views. The last two tests drive a bare
 * manager's clock with UpdateSec.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    [Collection("Game")]
    public class BoostTests
    {
        readonly GameFixture game;
        readonly MainView main;
        readonly ViewManager vm;
        static ElevatorDataMgr Lifts => ZGameDataMgr._elevatorDataMgr;
        static WarehouseDataMgr Houses => ZGameDataMgr._warehouseDataMgr;
        readonly BoostMgr boosts = ZGameDataMgr._boostMgr;

        /// <summary>
        /// No boost running (each expires the game's way), no elevator or warehouse manager, no
        /// ore in the elevator store.
        /// </summary>
        public BoostTests(GameFixture fixture)
        {
            game = fixture;
            UserDefault.getInstance().setBoolForKey("player_guide", true);
            main = game.Find<MainView>();
            vm = game.Find<ViewManager>();
            // One second left, rather than removal, lets the 15 seconds run below end each boost
            // through the manager itself.
            boosts.boostsUsing.ForEach(b => b.lastForSecond = 1);
            boosts.adBoost.lastForSecond = 1;
            List<ManagerItem> managers = new List<ManagerItem>();
            Lifts.GetEleManagerList(main.area, ref managers);
            managers.ForEach(m => Lifts.RemoveManager(main.area, m));
            // The list filled for the elevator is reused and refilled with the warehouse's
            // managers.
            Houses.GetWarehouseManagerList(main.area, ref managers);
            managers.ForEach(m => Houses.RemoveManager(main.area, m));
            main.RefreshShaftManagers(EManagerType.Elevator, 0);
            main.RefreshShaftManagers(EManagerType.Warehouse, 0);
            game.Run(15);
            // Multiply(1) gives a copy, so the whole store is subtracted without handing over the
            // manager's own object.
            Lifts.MinusStoreNum(main.area, Lifts.GetStoreNum(main.area).Multiply(1));
        }

        [Fact]
        public void ABoostUsedDoublesWhatTheTransportersEarnUntilItExpires()
        {
            boosts.BuyBoostItem(500);
            vm.OpenBoostsView();
            game.Step(1);
            BoostsView view = vm.boostsView.GetComponent<BoostsView>();
            BoostItemView row = Array.Find(view.content.GetComponentsInChildren<BoostItemView>(), r => r.boostData.boostID == 500);
            int owned = row.boostData.count;
            // The count is read before Use, so both the row's text and the later count check
            // compare against it.
            Assert.Equal(owned + " left", row.left.text);

            row.Use();
            game.Step(1);

            // Boost 500 alone gives an effect of 2.
            Assert.Equal(2, boosts.GetBoostEffect());
            Assert.True(main.boostImg.gameObject.activeSelf);
            Assert.Equal(owned - 1, boosts.boostItems.ContainsKey(500) ? boosts.boostItems[500].count : 0);
            BoostUsingView running = view.usingContent.GetComponentsInChildren<BoostUsingView>()[0];
            // One use runs 300 seconds. A frame later the view shows 5m 0s, or 4m 59s if a second
            // has already ticked.
            Assert.Contains(running.duration.text, new[] { "5m 0s", "4m 59s" });

            // A full load for each transporter, paid twice its worth.
            WarehouseItem warehouse = Houses.GetWarehouseByID(main.area);
            // A full load is the load per transporter times the number of transporters.
            BigNumber load = LWarehouseManager.GetLoadPerTransporter(warehouse).Multiply(LWarehouseManager.GetTransporters(warehouse));
            Lifts.AddStoreNum(main.area, load);
            // Coins are zeroed through a copy, so the later total is only what this work earned.
            Houses.MinusGameCoin(Houses.gameCoin.Multiply(1));
            main.warehouse.GetComponent<WarehouseView>().WorkClick();
            // After 20 seconds of work the coins must equal twice the load.
            game.Run(20);
            Assert.Equal(load.Multiply(2).ToString(), Houses.gameCoin.ToString());

            // 300 more seconds outlast the 300-second boost, with 20 already spent above.
            game.Run(300);
            Assert.Equal(1, boosts.GetBoostEffect());
            Assert.Empty(boosts.boostsUsing);
            Assert.False(main.boostImg.gameObject.activeSelf);
            Assert.True(running == null);
            view.Close();
        }

        [Fact]
        public void EachAdAddsFourHoursOfDoubleIncomeUpToThirtyTwo()
        {
            vm.OpenADBoost();
            game.Step(1);
            AdBoostView view = vm.AdBoost.GetComponent<AdBoostView>();
            // The ad boost was left with one second in the constructor, so nothing is remaining
            // yet.
            Assert.False(view.remaining.activeSelf);

            view.WatchAD();
            game.Step(2);

            // Four hours is 14400 s. The range allows up to two seconds ticked during
            // game.Step(2).
            Assert.InRange(boosts.adBoost.lastForSecond, 14398, 14400);
            Assert.True(view.remaining.activeSelf);
            Assert.Equal(CSharpUtils.SecondToHMS(boosts.adBoost.lastForSecond), view.remainingTime.text);
            Assert.Equal(2, boosts.GetBoostEffect());
            Assert.True(main.boostImg.gameObject.activeSelf);

            // 32 hours is 115200 s. Starting an hour short, another 4 hours would reach 126000, so
            // the time is expected to stop at the cap.
            boosts.adBoost.lastForSecond = 115200 - 3600;
            view.WatchAD();
            game.Step(2);

            Assert.InRange(boosts.adBoost.lastForSecond, 115198, 115200);
            Assert.Equal(1f, view.progress1.fillAmount, 3);
            view.Close();
        }

        [Fact]
        public void BoostsOfOneMultipleShareATimerAndDifferentOnesAddUp()
        {
            BoostMgr mgr = new BoostMgr();
            int bought = 0;
            // Three purchases are made but two events are expected. The repeat of 500 only raises
            // its count to 2.
            mgr.buyBoost += b => bought++;
            mgr.BuyBoostItem(500);
            mgr.BuyBoostItem(500);
            mgr.BuyBoostItem(502);
            Assert.Equal(2, mgr.boostItems[500].count);
            Assert.Equal(2, bought);

            Assert.True(mgr.UseBoostItem(500));
            Assert.True(mgr.UseBoostItem(500));
            // Using the last 500 removes its entry, and a further use with none left returns
            // false.
            Assert.False(mgr.boostItems.ContainsKey(500));
            Assert.False(mgr.UseBoostItem(500));
            // Both uses of 500 share one running entry of 600 s, 300 s per use.
            Assert.Single(mgr.boostsUsing);
            Assert.Equal(600, mgr.boostsUsing[0].lastForSecond);

            // 500 gives ×2 and the two together give 6, so running boosts add up. GetMaxMultiples
            // gives the largest single one, 4.
            mgr.UseBoostItem(502);
            Assert.Equal(6, mgr.GetBoostEffect());
            Assert.Equal(4, mgr.GetMaxMultiples());
        }

        [Fact]
        public void ExpiredBoostsLeaveAndTellTheViews()
        {
            BoostMgr mgr = new BoostMgr();
            int removed = 0;
            mgr.removeBoost += b => removed++;
            mgr.BuyBoostItem(500);
            mgr.UseBoostItem(500);
            mgr.adBoost.lastForSecond = 2;
            // The ad boost counts ×2 as well, so 2 + 2 gives 4.
            Assert.Equal(4, mgr.GetBoostEffect());

            // Two ticks end the 2-second ad boost. That alone raises removeBoost once and leaves
            // 500's ×2.
            mgr.UpdateSec();
            mgr.UpdateSec();
            Assert.Equal(1, removed);
            Assert.Equal(2, mgr.GetBoostEffect());
            // 2 + 298 + 1 makes 301 ticks in all, past the 300 seconds one use of 500 lasts.
            for (int i = 2; i < 300; i++)
            {
                mgr.UpdateSec();
            }
            mgr.UpdateSec();

            Assert.Equal(2, removed);
            Assert.Empty(mgr.boostsUsing);
            Assert.Equal(1, mgr.GetBoostEffect());
            // With nothing running the effect falls back to 1 while GetMaxMultiples gives 0.
            Assert.Equal(0, mgr.GetMaxMultiples());
        }
    }
}
