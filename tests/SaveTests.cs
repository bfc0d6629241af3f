/*
 * Saves the shared game's coins, diamonds, shafts, elevator store and hired managers with
 * ZGameDataMgr.SaveData and checks a few raw preference strings. It then loads fresh ShaftDataMgr,
 * ElevatorDataMgr and WarehouseDataMgr instances from those preferences and compares them with the
 * live static managers. The "Game" collection shares one running game, so the test removes or
 * reverses what it adds to the live state.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Tests.ProductionSetup;
using static ZGameDataMgr;

namespace Tests
{
    [Collection("Game")]
    public class SaveTests
    {
        readonly MainView main;
        readonly UserDefault prefs = UserDefault.getInstance();

        public SaveTests(GameFixture fixture)
        {
            main = Ready(fixture);
        }

        /// <summary>
        /// Packs a manager's saved fields into one value tuple, so Assert.Equal compares two
        /// managers field by field through tuple equality rather than by reference.
        /// </summary>
        static object Fields(ManagerItem m) =>
            (m._name, m._bufKind, m._bufValue, m._title, m._gender, m._count, m._status, m._timeLeftSec, m._assignObjectID, m._type);

        [Fact]
        public void ASavedGameLoadsBackIntoFreshManagers()
        {
            MineType area = main.area;
            // The managers go to a mine that no test opens, so none starts working.
            MineType other = MineType.Crystal;
            SetCoins(new BigNumber(123.45, 3));
            // Taking away the whole balance and then adding 77 leaves exactly 77 diamonds,
            // whatever earlier tests left.
            _warehouseDataMgr.MinusGameMoney(_warehouseDataMgr.gameMoney);
            _warehouseDataMgr.PlusGameMoney(77);
            ShaftItem shaft = Shafts(area)[0];
            shaft.AddLevel(2);
            shaft.AddCollectCoin(new BigNumber(42, 1));
            _elevatorDataMgr.AddStoreNum(area, new BigNumber(9.5, 2));
            ManagerItem a = null, b = null, c = null;
            _shaftDataMgr.AddNewHireManager(other, ref a);
            _shaftDataMgr.AssignedManager(other, a, 100000);
            _elevatorDataMgr.AddNewHireManager(other, ref b);
            _warehouseDataMgr.AddNewHireManager(other, ref c);
            (c._status, c._timeLeftSec) = (EManagerStatus.InEffect, 17);

            ZGameDataMgr.SaveData();
            // The coin is stored as its value and exponent joined by "===": 123.45 with exponent 3
            // becomes "123.45===3", and it loads back below as "123.45M".
            Assert.Equal(123.45 + "===3", prefs.getStringForKey("Player_Game_Coin"));
            Assert.StartsWith("1===100000===" + shaft.level + "===42===1", prefs.getStringForKey("Player_Shaft_Key"));
            Assert.Contains($"5==={(int)a._bufKind}==={(int)a._title}==={a._name}===", prefs.getStringForKey("Player_Shaft_Manager_Key"));

            // The fresh instances read only the preferences, so matching values below prove the
            // round trip rather than the live objects.
            ShaftDataMgr shafts = new ShaftDataMgr();
            shafts.LoadDataMgr();
            ElevatorDataMgr elevators = new ElevatorDataMgr();
            elevators.LoadDataMgr();
            WarehouseDataMgr warehouses = new WarehouseDataMgr();
            warehouses.LoadDataMgr();
            // Loading deleted the warehouse key: the running game writes it again.
            ZGameDataMgr.SaveData();

            Assert.Equal(("123.45M", 77), (warehouses.gameCoin.ToString(), warehouses.gameMoney));
            List<ShaftItem> loaded = new List<ShaftItem>();
            shafts.GetShaftDataList(area, ref loaded);
            Assert.Equal(Shafts(area).Select(s => (s.index, s.level, s.collect.ToString())),
                loaded.Select(s => (s.index, s.level, s.collect.ToString())));
            // The live elevator supplies the expected level, and the stored coins, set as 9.5 with
            // exponent 2, must read back as "9.5K".
            ElevatorItem elevator = _elevatorDataMgr.GetElevatorByID(area);
            Assert.Equal((elevator.level, "9.5K"), (elevators.GetElevatorByID(area).level, elevators.GetElevatorByID(area).storeGameCoin.ToString()));
            Assert.Equal((_shaftDataMgr.GetHireManagerCount(other), _elevatorDataMgr.GetHireManagerCount(other),
                _warehouseDataMgr.GetHireManagerCount(other)),
                (shafts.GetHireManagerCount(other), elevators.GetHireManagerCount(other), warehouses.GetHireManagerCount(other)));

            Assert.Equal(Fields(a), Fields(shafts.GetManagerItem(other, 100000)));
            List<ManagerItem> list = new List<ManagerItem>();
            elevators.GetEleManagerList(other, ref list);
            // The test expects the newest hire at the end of each loaded list.
            Assert.Equal(Fields(b), Fields(list.Last()));
            // The list is reused, so it is emptied before the warehouse managers are read into it.
            list.Clear();
            warehouses.GetWarehouseManagerList(other, ref list);
            Assert.Equal(Fields(c), Fields(list.Last()));

            // Removing the three hires from the live managers keeps the shared game's hire counts
            // as other tests expect them.
            _shaftDataMgr.RemoveManager(other, a);
            _elevatorDataMgr.RemoveManager(other, b);
            _warehouseDataMgr.RemoveManager(other, c);
        }

        [Fact]
        public void TheWarehousesLevelAndTheCoinsInTransitComeBack()
        {
            WarehouseItem warehouse = _warehouseDataMgr.GetWarehouseByID(main.area);
            warehouse.AddLevel(3);
            SetCoins(new BigNumber(100, 1));
            _warehouseDataMgr.AddTotalTransportation(main.area, new BigNumber(20, 1));
            ZGameDataMgr.SaveData();
            // Taking the 20 back restores the live transport total, and the save written just
            // before still holds it.
            _warehouseDataMgr.MinusTotalTransportation(main.area, new BigNumber(20, 1));

            WarehouseDataMgr loaded = new WarehouseDataMgr();
            loaded.LoadDataMgr();
            // The loaded coins read "120", which is the 100 set plus the 20 in transit, so the
            // saved coin total includes coins being transported.
            Assert.Equal((warehouse.level, "120"), (loaded.GetWarehouseByID(main.area).level, loaded.gameCoin.ToString()));
        }
    }
}
