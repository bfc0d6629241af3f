/*
 * Exercises the mining chain: miners fill a shaft, the elevator moves that ore into its store, and
 * the warehouse's transporters turn the store into coins. It also checks idle income and the level
 * tables. ProductionSetup holds the shared helpers. Ready brings the current mine to a quiet state
 * with no guide, no boost, no managers and no ore, and ProductionTests calls it before every test.
 * Coin amounts are BigNumbers, read as doubles through Value. Tests that change levels, boosts or
 * managers set them back at the end, because the fixture is shared.
 */
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.ProductionSetup;
using static ZGameDataMgr;

namespace Tests
{
    /// <summary>The set-up that the production, upgrade, unlock and save tests share.</summary>
    static class ProductionSetup
    {
        /// <summary>
        /// Builds a new BigNumber from the two fields. It is passed to the Minus calls in place of
        /// the live total, so the amount taken is a separate object from the total it is taken
        /// from.
        /// </summary>
        public static BigNumber Copy(BigNumber n) => new BigNumber(n.number, n.units);

        /// <summary>
        /// number is scaled by 1000 for each unit above 1: (120, 1) is 120, (150, 1) is 150, and
        /// (2.5, 3) is 2,500,000.
        /// </summary>
        public static double Value(BigNumber n) => n.number * Math.Pow(1000, n.units - 1);

        public static BigNumber Coins() => Copy(_warehouseDataMgr.gameCoin);

        public static void SetCoins(BigNumber coins)
        {
            // Taking away the whole current total and then adding the target makes the balance
            // equal to coins, whatever it was before.
            _warehouseDataMgr.MinusGameCoin(Coins());
            _warehouseDataMgr.PlusGameCoin(coins);
        }

        public static List<ShaftItem> Shafts(MineType area)
        {
            List<ShaftItem> shafts = new List<ShaftItem>();
            _shaftDataMgr.GetShaftDataList(area, ref shafts);
            return shafts;
        }

        /// <summary>Guide finished, no boost, no manager at work, every trip ended, no ore anywhere.</summary>
        public static MainView Ready(GameFixture game)
        {
            UserDefault.getInstance().setBoolForKey("player_guide", true);
            // Both the ad boost's time and the list of boosts in use are cleared, so
            // GetBoostEffect starts from no boost.
            _boostMgr.adBoost.lastForSecond = 0;
            _boostMgr.boostsUsing.Clear();
            MainView main = game.Find<MainView>();
            List<ShaftItem> shafts = Shafts(main.area);
            // The index i of each shaft in the list is also the row given to RefreshShaftManagers.
            for (int i = 0; i < shafts.Count; i++)
            {
                _shaftDataMgr.UnassignedManager(main.area, shafts[i].index);
                main.RefreshShaftManagers(EManagerType.Shaft, i);
            }
            // The elevator and the warehouse are both addressed as id 1, as they are elsewhere in
            // these tests.
            _elevatorDataMgr.UnassignedManager(main.area, 1);
            _warehouseDataMgr.UnassignedManager(main.area, 1);
            main.RefreshShaftManagers(EManagerType.Elevator, 0);
            main.RefreshShaftManagers(EManagerType.Warehouse, 0);
            // Twenty seconds let any trip already under way finish. The ore it delivers is then
            // drained below, so nothing arrives after Ready returns.
            game.Run(20);
            shafts.ForEach(shaft => shaft.MinusCollectCoin(Copy(shaft.collect)));
            _elevatorDataMgr.MinusStoreNum(main.area, Copy(_elevatorDataMgr.GetStoreNum(main.area)));
            return main;
        }

        /// <summary>The level of the first shaft, the elevator or the warehouse; then sets another if asked.</summary>
        public static int Level(MainView main, EManagerType type, int set = 0)
        {
            ShaftItem s = Shafts(main.area)[0];
            ElevatorItem e = _elevatorDataMgr.GetElevatorByID(main.area);
            WarehouseItem w = _warehouseDataMgr.GetWarehouseByID(main.area);
            // The array is indexed by the enum value, which relies on Shaft, Elevator and
            // Warehouse being 0, 1 and 2. That is the same order the theory loop below casts from.
            // All three levels are read before any is changed.
            int level = new[] { s.level, e.level, w.level }[(int)type];
            // A set of 0 only reads. The returned level is always the one from before the change,
            // so a caller can keep it to restore later.
            if (set > 0)
            {
                if (type == EManagerType.Shaft) s.level = set;
                else if (type == EManagerType.Elevator) e.level = set;
                else w.level = set;
            }
            return level;
        }
    }

    [Collection("Game")]
    public class ProductionTests
    {
        readonly GameFixture game;
        readonly MainView main;

        public ProductionTests(GameFixture fixture)
        {
            game = fixture;
            // Every test starts from Ready: no managers, no boost and no ore in the mine.
            main = Ready(game);
        }

        ShaftItemView FirstShaft => main.GetFirstShaft().GetComponent<ShaftItemView>();

        [Fact]
        public void TappingAShaftSendsItsMinersToBringOreIn()
        {
            ShaftItemView shaft = FirstShaft;
            MinerView[] miners = shaft.minerParent.gameObject.GetComponentsInChildren<MinerView>();
            // The shaft shows one MinerView per miner that LShaftManager gives for its data.
            Assert.Equal(LShaftManager.GetMiners(shaft.shaftData), miners.Length);

            shaft.Click();
            game.Run(1.5f);
            // After 1.5 s every miner is working and has moved right, yet nothing has been
            // delivered, so the shaft still reads "0".
            Assert.All(miners, m => Assert.True(m.working && m.transform.localPosition.x > 0));
            Assert.Equal("0", shaft.coinValueText.text);
            // Hidden on the way and shown again, the shaft takes a tap and shows what comes in.
            shaft.gameObject.SetActive(false);
            shaft.gameObject.SetActive(true);
            shaft.Click();
            game.Run(10);
            Assert.All(miners, m => Assert.False(m.working));
            // Once the miners stop, the shaft holds one worker capacity per miner, compared to 6
            // decimals after conversion to doubles.
            Assert.Equal(Value(LShaftManager.GetWorkerCapacity(shaft.shaftData)) * miners.Length, Value(shaft.shaftData.collect), 6);
            Assert.Equal(shaft.shaftData.collect.ToString(), shaft.coinValueText.text);
        }

        [Fact]
        public void AnElevatorTripCarriesTheShaftsOreIntoTheStore()
        {
            ShaftItem shaft = FirstShaft.shaftData;
            // BigNumber(120, 1) is 120 ore by Value. The elevator has no manager, so it moves only
            // when tapped.
            shaft.AddCollectCoin(new BigNumber(120, 1));
            ElevatorView elevator = main.elevator.GetComponent<ElevatorView>();

            elevator.Click();
            // Two frames are enough for the cabin to leave y 0, which shows the trip has started.
            game.Step(2);
            Assert.NotEqual(0f, elevator.elevator.transform.localPosition.y);
            // Hidden on the way and shown again, the elevator takes a tap.
            main.elevator.SetActive(false);
            main.elevator.SetActive(true);
            elevator.Click();
            // The elevator has 25 s to finish. After that, all 120 must be out of the shaft and in
            // the store, and the store label must match.
            game.Run(25);
            BigNumber store = _elevatorDataMgr.GetStoreNum(main.area);
            Assert.Equal(0, Value(shaft.collect), 6);
            Assert.Equal(120, Value(store), 6);
            Assert.Equal(store.ToString(), elevator.storeText.text);
        }

        [Fact]
        public void TransportersTurnTheStoreIntoCoinsTimesTheBoost()
        {
            // The mine opened again, so that the transporters make their first trip.
            SceneManager.LoadScene("Mine" + (int)main.area);
            game.Step(2);
            WarehouseView house = game.Find<WarehouseView>();
            TransporterView first = house.tranporters.GetComponentsInChildren<TransporterView>()[0];
            // 150 is placed in the elevator's store for the transporters to take. A 60 s ad boost
            // must push the effect above 1, and the coin balance starts at zero.
            _elevatorDataMgr.AddStoreNum(main.area, new BigNumber(150, 1));
            _boostMgr.adBoost.lastForSecond = 60;
            int effect = _boostMgr.GetBoostEffect();
            Assert.True(effect > 1);
            SetCoins(new BigNumber());

            house.WorkClick();
            // The label shows on the way back, with what the transporter carries.
            for (int i = 0; i < 300 && !first.valueText.gameObject.activeSelf; i++)
            {
                game.Step(1);
            }
            BigNumber carried = new BigNumber(first.valueText.text);
            // The label shows a positive amount below the per-transporter load. This transporter
            // therefore carried only part of the 150.
            Assert.True(carried.IsBiggerThanZero() && LWarehouseManager.GetLoadPerTransporter(first.warehouseInfo).IsBiggerThan(carried));
            game.Run(15);
            // The boost is turned off only after the 15 s run, so the whole delivery was boosted.
            // With an effect of 2, the balance must be 300.
            _boostMgr.adBoost.lastForSecond = 0;
            Assert.Equal(0, Value(_elevatorDataMgr.GetStoreNum(main.area)), 6);
            Assert.Equal(150 * effect, Value(Coins()), 6);
            Assert.Equal(Coins().ToString(), game.Find<ViewManager>().gameCoinValue.text);
        }

        /// <summary>
        /// Each stage in turn is the slowest: at level 1 while the others are at 800.
        /// </summary>
        [Theory]
        [InlineData(EManagerType.Shaft)]
        [InlineData(EManagerType.Elevator)]
        [InlineData(EManagerType.Warehouse)]
        public void IdleIncomeIsTheSlowestStageTimesATenthTimesTheBoost(EManagerType slowest)
        {
            ViewManager vm = game.Find<ViewManager>();
            MineType area = main.area;
            // One new manager per stage, held in a, b and c so each can be removed at the end.
            ManagerItem a = null, b = null, c = null;
            _shaftDataMgr.AddNewHireManager(area, ref a);
            _elevatorDataMgr.AddNewHireManager(area, ref b);
            _warehouseDataMgr.AddNewHireManager(area, ref c);
            _shaftDataMgr.AssignedManager(area, a, FirstShaft.shaftData.index);
            _elevatorDataMgr.AssignedManager(area, b, 1);
            // Without a warehouse manager, the idle income shown is "0/s" even though the other
            // two stages are staffed.
            vm.RefreshIdleCoin();
            // The warehouse has no manager yet: it produces nothing.
            Assert.Equal("0/s", vm.idleValue.text);

            _warehouseDataMgr.AssignedManager(area, c, 1);
            int[] levels = new int[3];
            for (int i = 0; i < 3; i++)
            {
                // The slowest stage is put at level 1 and the other two at 800, and the old levels
                // are kept. With slowest = Elevator, the shaft and the warehouse go to 800 and the
                // elevator goes to 1.
                levels[i] = Level(main, (EManagerType)i, (EManagerType)i == slowest ? 1 : 800);
            }
            _boostMgr.adBoost.lastForSecond = 60;
            vm.RefreshIdleCoin();
            // The expected rate is the extraction of the stage that was set to 1, taken from its
            // own manager class. It is shown as a tenth of that rate times the boost effect, so
            // 40/s with an effect of 2 reads 8/s.
            BigNumber stage = slowest == EManagerType.Shaft ? LShaftManager.GetExtraction(FirstShaft.shaftData)
                : slowest == EManagerType.Elevator ? LElevatorManager.GetExtraction(_elevatorDataMgr.GetElevatorByID(area), area)
                : LWarehouseManager.GetExtraction(_warehouseDataMgr.GetWarehouseByID(area));
            Assert.Equal(stage.Multiply(0.1 * _boostMgr.GetBoostEffect()) + "/s", vm.idleValue.text);

            // The boost, the three levels and the three managers are all put back, and the idle
            // text is refreshed, so later tests see the mine as Ready left it.
            _boostMgr.adBoost.lastForSecond = 0;
            for (int i = 0; i < 3; i++)
            {
                Level(main, (EManagerType)i, levels[i]);
            }
            _shaftDataMgr.RemoveManager(area, a);
            _elevatorDataMgr.RemoveManager(area, b);
            _warehouseDataMgr.RemoveManager(area, c);
            vm.RefreshIdleCoin();
        }

        /// <summary>
        /// A threshold row reached replaces the count of miners or transporters and stands in for
        /// one per-level factor of the speeds and loads (rounded to two decimals).
        /// </summary>
        [Theory]
        [InlineData(1, 2, "30", "200", 2)]
        [InlineData(9, 2, "64.2", "428", 2)]
        [InlineData(10, 3, "96.6", "644", 3)]
        [InlineData(20, 3, "250.2", "1.66K", 3)]
        [InlineData(21, 3, "275.1", "1.8K", 3)]
        [InlineData(25, 4, "549.6", "3.4K", 4)]
        public void ProductionFollowsTheLevelThresholds(int level, int miners, string mining, string load, int transporters)
        {
            ShaftItem shaft = LShaftManager.GetDefaultShaftItem();
            // The default shaft item and the static elevator and warehouse data are used, so the
            // saved game does not affect these values. The cases bracket the level rows: 9 and 10,
            // 20 and 21, and 25.
            Assert.Equal((miners, mining), (LShaftManager.GetMiners(shaft, level), LShaftManager.GetMiningSpeed(shaft, level).ToString()));
            Assert.Equal(load, LElevatorManager.GetLoad(LElevatorManager.elevatorData, level).ToString());
            Assert.Equal(transporters, LWarehouseManager.GetTransporters(LWarehouseManager.warehouseData, level));
        }
    }
}
