/*
 * Drives the upgrade window for a shaft, elevator or warehouse as a player would. Each test sets
 * the coins, opens the window through the building view's upgrade button, moves the bar, clicks
 * upgrade, then checks the level, shown price, button state and remaining coins against the
 * managers' own cost functions. All tests share one game fixture through the "Game" collection, so
 * levels and coins carry over from test to test. Cost and Open are the helpers the tests go
 * through.
 */
using Xunit;
using static Tests.ProductionSetup;

namespace Tests
{
    [Collection("Game")]
    public class UpgradeTests : System.IDisposable
    {
        readonly GameFixture game;
        readonly MainView main;

        public UpgradeTests(GameFixture fixture)
        {
            game = fixture;
            // Ready comes from ProductionSetup through the static using; the MainView it returns
            // supplies the area and the three building views used below.
            main = Ready(game);
        }

        /// <summary>
        /// xUnit disposes each test instance after its test, so a failed assertion that skips
        /// view.Close() still leaves the shared fixture without an open dialog.
        /// </summary>
        public void Dispose() => game.Find<ViewManager>().upgradeDialog.SetActive(false);

        /// <summary>The cost from the current level to a level.</summary>
        BigNumber Cost(EManagerType type, int level)
        {
            // GetTotalUpdateCost takes a target level, not a count, so callers pass before +
            // levels; the shaft case uses the area's first shaft.
            if (type == EManagerType.Shaft) return LShaftManager.GetTotalUpdateCost(Shafts(main.area)[0], level);
            if (type == EManagerType.Elevator) return LElevatorManager.GetTotalUpdateCost(ZGameDataMgr._elevatorDataMgr.GetElevatorByID(main.area), level);
            return LWarehouseManager.GetTotalUpdateCost(ZGameDataMgr._warehouseDataMgr.GetWarehouseByID(main.area), level);
        }

        /// <summary>
        /// Opens the window as the view's button does.
        /// </summary>
        UpgradeView Open(EManagerType type)
        {
            if (type == EManagerType.Shaft) main.GetFirstShaft().GetComponent<ShaftItemView>().UpgradeClick();
            if (type == EManagerType.Elevator) main.elevator.GetComponent<ElevatorView>().UpgradeClick();
            if (type == EManagerType.Warehouse) main.warehouse.GetComponent<WarehouseView>().UpgradeClick();
            // The log length is taken after the click and before the step, so only lines written
            // while the window is built are checked.
            int logged = game.Output.Length;
            game.Step(1);
            // Every row is built and coloured without an error.
            Assert.DoesNotContain("Exception:", game.Output.Substring(logged));
            return game.Find<UpgradeView>();
        }

        [Theory]
        [InlineData(EManagerType.Shaft)]
        [InlineData(EManagerType.Elevator)]
        [InlineData(EManagerType.Warehouse)]
        public void UpgradingBy1And10And50AndTheMostAffordableDeductsTheCost(EManagerType type)
        {
            // The window reads the coins when it opens and when the bar moves.
            SetCoins(new BigNumber(1, 10));
            UpgradeView view = Open(type);
            // Bar positions 0, 0.34 and 0.67 are expected to select 1, 10 and 50 levels; position
            // 1 is used below for the most affordable.
            foreach ((float value, int levels) in new[] { (0f, 1), (0.34f, 10), (0.67f, 50) })
            {
                // Coins are read before each purchase so the expected remainder is these coins
                // minus the shown price.
                BigNumber coins = Coins();
                view.SelectIndex(value);
                int before = Level(main, type);
                BigNumber price = Cost(type, before + levels);
                Assert.Equal(price.ToString(), view.needValue.text);
                Assert.True(view.btnUpgrade.interactable);
                view.UpgradeClick();
                Assert.Equal(before + levels, Level(main, type));
                Assert.Equal(coins.MinusNoChange(price).ToString(), Coins().ToString());
            }

            // Coins for exactly seven more levels: the most affordable is seven, then none.
            int start = Level(main, type);
            // Coins equal exactly the total for seven levels, so buying them leaves "0" and the
            // next level is unaffordable, which turns the button off.
            SetCoins(Cost(type, start + 7));
            view.SelectIndex(1);
            view.UpgradeClick();
            Assert.Equal((start + 7, "0"), (Level(main, type), Coins().ToString()));
            Assert.False(view.btnUpgrade.interactable);
            view.Close();
        }

        [Theory]
        [InlineData(EManagerType.Shaft, 800)]
        [InlineData(EManagerType.Elevator, 2400)]
        [InlineData(EManagerType.Warehouse, 2400)]
        public void UpgradesStopAtTheCap(EManagerType type, int cap)
        {
            // The three-argument Level sets the level; the value it returns is restored at the end
            // so later tests in the shared fixture are unaffected.
            int old = Level(main, type, cap - 1);
            SetCoins(new BigNumber(1, 60));
            UpgradeView view = Open(type);
            // Fifty levels asked, one left below the cap.
            view.SelectIndex(0.67f);
            // With one level left, asking for fifty is priced only up to the cap, e.g. a shaft at
            // 799 shows the cost to 800.
            Assert.Equal(Cost(type, cap).ToString(), view.needValue.text);
            Assert.True(view.btnUpgrade.interactable);
            view.Close();

            // At the cap no level remains, so the button stays off even with the same large coin
            // amount.
            Level(main, type, cap);
            view = Open(type);
            Assert.False(view.btnUpgrade.interactable);
            view.Close();
            Level(main, type, old);
        }

        [Fact]
        public void TheElevatorsPromisedTransportationIsWhatTheUpgradeGives()
        {
            SetCoins(new BigNumber(1, 10));
            UpgradeView view = Open(EManagerType.Elevator);
            view.SelectIndex(0.34f);
            // The row for the elevator's extraction property shows in nextText the gain promised
            // for the ten selected levels.
            UpgradeCellView row = System.Array.Find(view.content.GetComponentsInChildren<UpgradeCellView>(), r => r.pro == PropertyType.EleExtraction);
            ElevatorItem lift = ZGameDataMgr._elevatorDataMgr.GetElevatorByID(main.area);
            BigNumber before = LElevatorManager.GetExtraction(lift, main.area);
            string promised = row.nextText.text;

            view.UpgradeClick();
            // The promise must be "+" followed by the extraction after the upgrade minus the
            // extraction before it.
            Assert.Equal(promised, "+" + LElevatorManager.GetExtraction(lift, main.area).Minus(before));
            view.Close();
        }

        [Fact]
        public void TooFewCoinsTurnTheButtonOffAndThePriceRed()
        {
            SetCoins(new BigNumber(1, 1));
            UpgradeView view = Open(EManagerType.Elevator);
            Assert.False(view.btnUpgrade.interactable);
            Assert.Equal(new UnityEngine.Color(1, 0, 0, 1), view.needValue.color);
            view.Close();
        }

        /// <summary>
        /// Base x factor^(level-1), the factor rounded to two decimals; the elevator's factor
        /// changes after level 20, the warehouse's after 25.
        /// </summary>
        [Theory]
        [InlineData(EManagerType.Shaft, 10, "138.5")]
        [InlineData(EManagerType.Elevator, 20, "516.6")]
        [InlineData(EManagerType.Elevator, 21, "568.2")]
        [InlineData(EManagerType.Warehouse, 25, "910.8")]
        [InlineData(EManagerType.Warehouse, 26, "1K")]
        public void UpgradeCostsFollowTheirFactorsAcrossTheThresholds(EManagerType type, int level, string cost)
        {
            // Per-level costs come from the default item or base data, so earlier tests' upgrades
            // do not change them.
            BigNumber price = type == EManagerType.Shaft ? LShaftManager.GetUpdateCost(LShaftManager.GetDefaultShaftItem(), level)
                : type == EManagerType.Elevator ? LElevatorManager.GetUpdateCost(LElevatorManager.elevatorData, level)
                : LWarehouseManager.GetUpdateCost(LWarehouseManager.warehouseData, level);
            Assert.Equal(cost, price.ToString());
        }

        /// <summary>
        /// Levels 2, 3 and 4 of a new shaft cost 56, 62.5 and 70: the most affordable counts the
        /// whole levels the coins pay for, at the discount.
        /// </summary>
        [Theory]
        [InlineData(188.5, 1f, 3)]
        [InlineData(188.49, 1f, 2)]
        [InlineData(55.99, 1f, 0)]
        [InlineData(94.25, 0.5f, 3)]
        public void TheMostAffordableCountsTheWholeLevelsTheCoinsPayFor(double coins, float discount, int levels)
        {
            SetCoins(new BigNumber(coins, 1));
            // Trace: 188.5 pays 56 + 62.5 + 70 exactly, so 3; 188.49 covers only 56 + 62.5 =
            // 118.5, so 2; 55.99 is below 56, so 0; at discount 0.5 the three levels cost 94.25,
            // so 3.
            Assert.Equal(levels, LShaftManager.GetMaxLevel(LShaftManager.GetDefaultShaftItem(), discount));
        }
    }
}
