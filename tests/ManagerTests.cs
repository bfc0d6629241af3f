/*
 * Drives the shaft, elevator and warehouse managers through the shared game: hiring from the list
 * view, assigning and unassigning slots, selling, and starting skills through their windows and
 * ads. It then checks coins, prices, slot contents, view state and the work done over simulated
 * seconds. Most cases are theories run once per manager type, with By and Do picking that type's
 * data-manager call. The constructor gives each case the same start: no managers, trips ended, all
 * three at level 1, and an empty first shaft and elevator store. The helpers stack: OpenList
 * clicks the portrait, Hire funds and hires, and HireAndAssign also sets a chosen skill and
 * assigns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("Game")]
    public class ManagerTests
    {
        /// <summary>
        /// Short aliases for the three manager types, used throughout as theory data.
        /// </summary>
        const EManagerType S = EManagerType.Shaft, E = EManagerType.Elevator, W = EManagerType.Warehouse;
        readonly GameFixture game;
        readonly MainView main;
        readonly ViewManager vm;

        static ShaftDataMgr Shafts => ZGameDataMgr._shaftDataMgr;
        static ElevatorDataMgr Lifts => ZGameDataMgr._elevatorDataMgr;
        static WarehouseDataMgr Houses => ZGameDataMgr._warehouseDataMgr;
        /// <summary>
        /// Only the chosen delegate is invoked, so the other types' calls never run.
        /// </summary>
        static T By<T>(EManagerType t, Func<T> s, Func<T> e, Func<T> w) => t == S ? s() : t == E ? e() : w();
        static void Do(EManagerType t, Action s, Action e, Action w) => (t == S ? s : t == E ? e : w)();

        /// <summary>
        /// No manager in the mine, every trip ended, no ore in the first shaft or the elevator store,
        /// all three at level 1 (where a step of the elevator is shorter than a floor).
        /// </summary>
        public ManagerTests(GameFixture fixture)
        {
            game = fixture;
            UserDefault.getInstance().setBoolForKey("player_guide", true);
            main = game.Find<MainView>();
            vm = game.Find<ViewManager>();
            foreach (EManagerType t in new[] { S, E, W })
            {
                // Removes every manager of each type, then refreshes each slot's view: every shaft
                // for S, the single slot for the elevator and the warehouse.
                Managers(t).ForEach(m => Do(t, () => Shafts.RemoveManager(main.area, m),
                    () => Lifts.RemoveManager(main.area, m), () => Houses.RemoveManager(main.area, m)));
                for (int i = 0; i < (t == S ? Shafts.GetShaftCount(main.area) : 1); i++) main.RefreshShaftManagers(t, i);
            }
            // Fifteen seconds of play let any trip in progress end before the levels and stores
            // are reset.
            game.Run(15);
            Shaft.shaftData.level = Lifts.GetElevatorByID(main.area).level = Houses.GetWarehouseByID(main.area).level = 1;
            // Subtracting the collected amount itself leaves the first shaft empty.
            Shaft.shaftData.MinusCollectCoin(Shaft.shaftData.collect);
            Lifts.MinusStoreNum(main.area, Store());
        }

        ShaftItemView Shaft => main.GetFirstShaft().GetComponent<ShaftItemView>();
        static BigNumber Coins() => Houses.gameCoin.Multiply(1);
        BigNumber Store() => Lifts.GetStoreNum(main.area).Multiply(1);
        ManagerItem InSlot(EManagerType t, int slot) => By(t, () => Shafts.GetManagerItem(main.area, slot),
            () => Lifts.GetManagerItem(main.area, slot), () => Houses.GetManagerItem(main.area, slot));
        BigNumber Price(EManagerType t) => By(t, () => Shafts.GetHireManagerCost(main.area),
            () => Lifts.GetHireManagerCost(main.area), () => Houses.GetHireManagerCost(main.area));
        static float BufValue(EManagerType t, EManagerBufKind kind, int title) => By(t, () => LShaftManager.GetBufValue(kind, title),
            () => LElevatorManager.GetBufValue(kind, title), () => LWarehouseManager.GetBufValue(kind, title));

        /// <summary>
        /// The portrait of the slot: its button opens the manager list, its buff button the skill.
        /// </summary>
        ManagerView Portrait(EManagerType t) => By(t, () => Shaft.manager, () => main.elevator.GetComponent<ElevatorView>().manager,
            () => main.warehouse.GetComponent<WarehouseView>().manager).GetComponent<ManagerView>();

        /// <summary>
        /// Fills a new list from the type's data manager, for the current mine unless another mine
        /// is given.
        /// </summary>
        List<ManagerItem> Managers(EManagerType t, MineType? mine = null)
        {
            List<ManagerItem> list = new List<ManagerItem>();
            MineType area = mine ?? main.area;
            Do(t, () => Shafts.GetShaftManagerList(area, ref list), () => Lifts.GetEleManagerList(area, ref list),
                () => Houses.GetWarehouseManagerList(area, ref list));
            return list;
        }

        /// <summary>
        /// Sets the balance to an exact amount by subtracting all current coins and adding the new
        /// value.
        /// </summary>
        static void SetCoins(BigNumber coins)
        {
            Houses.MinusGameCoin(Coins());
            Houses.PlusGameCoin(coins);
        }

        ManagersListView OpenList(EManagerType t)
        {
            // One frame after the click lets the opened list show.
            Portrait(t).Click();
            game.Step(1);
            return vm.managersList.GetComponent<ManagersListView>();
        }

        ManagerCellView Hire(ManagersListView list)
        {
            // Adds twice the current price, so any hire can be paid. The newest hire is the last
            // child of the unassigned column.
            Houses.PlusGameCoin(Price(list.managerType).Multiply(2));
            list.HireManager();
            game.Step(1);
            return list.unassignedContent.GetChild(list.unassignedContent.childCount - 1).GetComponent<ManagerCellView>();
        }

        /// <summary>
        /// Hired and assigned through the list, with a skill of the kind asked for at his title's value.
        /// </summary>
        ManagerItem HireAndAssign(EManagerType t, EManagerBufKind kind)
        {
            ManagersListView list = OpenList(t);
            ManagerCellView cell = Hire(list);
            ManagerItem m = cell.managerInfo;
            // Replaces the rolled skill so the caller picks the kind; the value is looked up from
            // the table for the manager's title.
            m._bufKind = kind;
            m._bufValue = BufValue(t, kind, (int)m._title);
            cell.AssignClick();
            list.Close();
            game.Step(1);
            return m;
        }

        /// <summary>
        /// The buff button, its window (English), the ad watched.
        /// </summary>
        void Activate(EManagerType t, ManagerItem m, string effect)
        {
            Portrait(t).BuffClick();
            game.Step(1);
            UseBuffWinView win = vm.useBuff.GetComponent<UseBuffWinView>();
            // The window must name the effect and its duration in minutes; two frames after the ad
            // it has closed and the skill is running.
            Assert.Equal("Effect: " + effect + " for " + m._effectTimeSec / 60 + " min", win.des.text);
            win.WatchAD();
            game.Step(2);
            Assert.False(vm.useBuff.activeSelf);
            Assert.Equal(EManagerStatus.InEffect, m._status);
        }

        [Theory]
        [InlineData(S)]
        [InlineData(E)]
        [InlineData(W)]
        public void HiringPaysThePriceShownAndRaisesIt(EManagerType t)
        {
            ManagersListView list = OpenList(t);
            BigNumber price = Price(t);
            Assert.Equal(price.ToString(), list.costText.text);
            // With twice the price in hand, exactly one price should be left after the hire.
            SetCoins(price.Multiply(2));

            list.HireManager();
            game.Step(1);

            Assert.Equal(price.ToString(), Coins().ToString());
            // Each hire raises the next price, and the list's cost label follows it.
            Assert.True(Price(t).IsBiggerAndNotEquals(price));
            Assert.Equal(Price(t).ToString(), list.costText.text);
            ManagerCellView cell = list.unassignedContent.GetChild(list.unassignedContent.childCount - 1).GetComponent<ManagerCellView>();
            Assert.Equal(new[] { cell.managerInfo }, Managers(t));
            Assert.Equal(cell.managerInfo._name, cell.name.text);
            Assert.Equal("Assign", cell.btnText.text);
            list.Close();
        }

        /// <summary>
        /// Past three hires each costs the after factor more: the 17th costs 100 x 2^3 x 3^14.
        /// </summary>
        [Theory]
        [InlineData(S)]
        [InlineData(E)]
        public void HirePricesGrowPastTheIntegerRange(EManagerType t)
        {
            // 100 × 8 × 4,782,969 = 3,826,375,200, beyond the int range of about 2.1 billion, and
            // it is shown as 3.82B.
            Assert.Equal("3.82B", (t == S ? LShaftManager.GetHireManagerCost(17) : LElevatorManager.GetHireManagerCost(17)).ToString());
        }

        [Fact]
        public void HiringWithTooFewCoinsHiresNobody()
        {
            ManagersListView list = OpenList(S);
            // Half the price is too little: the hire button is disabled and the coins stay
            // untouched.
            SetCoins(Price(S).Multiply(0.5));

            list.HireManager();
            game.Step(1);

            Assert.False(list.hireBtn.interactable);
            Assert.Empty(Managers(S));
            Assert.Equal(0, list.unassignedContent.childCount);
            Assert.Equal(Price(S).Multiply(0.5).ToString(), Coins().ToString());
            list.Close();
        }

        [Theory]
        [InlineData(S)]
        [InlineData(E)]
        [InlineData(W)]
        public void AssigningPutsTheManagerInTheSlotAndUnassigningTakesHimOut(EManagerType t)
        {
            ManagersListView list = OpenList(t);
            ManagerCellView cell = Hire(list);
            ManagerView portrait = Portrait(t);
            Assert.True(portrait.idleImage.gameObject.activeSelf);

            // AssignClick toggles the cell. The first click puts its manager into the list's slot,
            // moves the cell to the assigned column and hides the sell button. The second click
            // undoes all of that.
            cell.AssignClick();
            Assert.Same(cell.managerInfo, InSlot(t, list.index));
            Assert.Same(list.assignedContent, cell.transform.parent);
            Assert.Equal("Unassign", cell.btnText.text);
            Assert.False(cell.sellBtn.activeSelf);
            Assert.False(portrait.idleImage.gameObject.activeSelf);
            Assert.True(portrait.buffBtn.activeSelf);

            cell.AssignClick();
            Assert.Null(InSlot(t, list.index));
            Assert.Same(list.unassignedContent, cell.transform.parent);
            Assert.True(cell.sellBtn.activeSelf);
            Assert.True(portrait.idleImage.gameObject.activeSelf);
            list.Close();
        }

        [Fact]
        public void AssigningASecondManagerSendsTheFirstBack()
        {
            ManagersListView list = OpenList(S);
            ManagerCellView first = Hire(list);
            ManagerCellView second = Hire(list);
            first.AssignClick();

            // A slot holds one manager: the displaced one gets assign ID 0 and returns to the
            // unassigned column.
            second.AssignClick();

            Assert.Same(second.managerInfo, InSlot(S, list.index));
            Assert.Equal(0, first.managerInfo._assignObjectID);
            Assert.Same(list.unassignedContent, first.transform.parent);
            Assert.Equal("Assign", first.btnText.text);
            Assert.Equal(1, list.assignedContent.childCount);
            list.Close();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SellingRefundsHalfThePriceOrAllOfItAfterAnAd(bool ad)
        {
            ManagersListView list = OpenList(E);
            BigNumber price = Price(E);
            ManagerCellView cell = Hire(list);
            cell.SellClick();
            game.Step(1);
            SellManagerView sell = vm.sellManagerWin.GetComponent<SellManagerView>();
            Assert.Equal(price.ToString(), sell.price.text);
            // Coins are zeroed so that only the refund counts: half the shown price, or all of it
            // after the ad.
            SetCoins(new BigNumber());

            if (ad) sell.SellWithAD();
            else sell.Sell();
            game.Step(3);

            Assert.Equal(price.Multiply(ad ? 1 : 0.5).ToString(), Coins().ToString());
            Assert.Empty(Managers(E));
            Assert.False(vm.sellManagerWin.activeSelf);
            // Unity's overloaded == reports the destroyed cell as null.
            Assert.True(cell == null);
            list.Close();
        }

        [Theory]
        [InlineData(S)]
        [InlineData(E)]
        [InlineData(W)]
        public void AnAssignedManagerKeepsTheWorkGoingWithoutTaps(EManagerType t)
        {
            ShaftItem shaft = Shaft.shaftData;
            ElevatorItem lift = Lifts.GetElevatorByID(main.area);
            WarehouseItem house = Houses.GetWarehouseByID(main.area);
            // What one round of the work carries; ore for many rounds where it comes from.
            BigNumber round = By(t, () => LShaftManager.GetWorkerCapacity(shaft).Multiply(LShaftManager.GetMiners(shaft)), () => LElevatorManager.GetLoad(lift),
                () => LWarehouseManager.GetLoadPerTransporter(house).Multiply(LWarehouseManager.GetTransporters(house)));
            // The elevator and warehouse need ore at their source, so 20 rounds' worth is put in
            // the shaft or the elevator store.
            if (t == E) shaft.AddCollectCoin(round.Multiply(20));
            if (t == W) Lifts.AddStoreNum(main.area, round.Multiply(20));

            // The skill is never started here, so only the assigned manager drives the work.
            HireAndAssign(t, EManagerBufKind.UpgradeCost);
            SetCoins(new BigNumber());
            game.Run(40);

            // With no taps, 40 seconds must yield more than three rounds at the destination: the
            // shaft's collected ore, the elevator store or the warehouse coins.
            BigNumber done = By(t, () => shaft.collect, Store, Coins);
            Assert.True(done.IsBiggerAndNotEquals(round.Multiply(3)), t + ": " + done + " in 40 s");
        }

        /// <summary>
        /// The longest step of the first miner, the elevator or the first transporter in 6 s of frames.
        /// </summary>
        float TopSpeed(EManagerType t)
        {
            // Follows miner 0 of the first shaft, the elevator car, or the first transporter.
            Transform mover = By(t, () => Array.Find(Shaft.minerParent.gameObject.GetComponentsInChildren<MinerView>(), m => m.index == 0).transform,
                () => main.elevator.GetComponent<ElevatorView>().elevator.transform,
                () => main.warehouse.GetComponent<WarehouseView>().tranporters.GetComponentsInChildren<TransporterView>()[0].transform);
            float top = 0;
            // The largest distance covered in one frame stands for the walking speed, so frames
            // spent standing still while loading do not lower it.
            for (int i = 0; i < 120; i++)
            {
                Vector3 last = mover.localPosition;
                game.Step(1);
                top = Mathf.Max(top, Vector3.Distance(last, mover.localPosition));
            }
            return top;
        }

        [Theory]
        [InlineData(S)]
        [InlineData(E)]
        [InlineData(W)]
        public void AWalkingSpeedSkillSpeedsTheWorkUp(EManagerType t)
        {
            ManagerItem m = HireAndAssign(t, EManagerBufKind.MovementSpeed);
            float before = TopSpeed(t);

            Activate(t, m, m._bufValue + "x extra Walking Speed");
            float after = TopSpeed(t);

            Assert.True(before > 0);
            // A skill value v must scale the top speed by 1 + v, to two decimals; for example, v =
            // 1 doubles it.
            Assert.Equal(1 + m._bufValue, after / before, 2);
        }

        /// <summary>
        /// The upgrade window's price while the skill runs, then the cooldown and idle after their times.
        /// </summary>
        [Theory]
        [InlineData(S)]
        [InlineData(E)]
        [InlineData(W)]
        public void AnUpgradeCostSkillCutsThePriceThenCoolsDown(EManagerType t)
        {
            ManagerItem m = HireAndAssign(t, EManagerBufKind.UpgradeCost);
            ElevatorItem lift = Lifts.GetElevatorByID(main.area);
            WarehouseItem house = Houses.GetWarehouseByID(main.area);
            // Opens the type's upgrade window. The expected price is the total cost for the next
            // level, 2 from the reset level 1.
            if (t == S) Shaft.UpgradeClick();
            if (t == E) main.elevator.GetComponent<ElevatorView>().UpgradeClick();
            if (t == W) main.warehouse.GetComponent<WarehouseView>().UpgradeClick();
            BigNumber cost = By(t, () => LShaftManager.GetTotalUpdateCost(Shaft.shaftData, Shaft.shaftData.level + 1),
                () => LElevatorManager.GetTotalUpdateCost(lift, lift.level + 1), () => LWarehouseManager.GetTotalUpdateCost(house, house.level + 1));
            game.Step(1);
            UpgradeView upgrade = vm.upgradeDialog.GetComponent<UpgradeView>();
            Assert.Equal(cost.ToString(), upgrade.needValue.text);

            // For this kind, the value is the fraction paid: 0.75 reads "-25% Upgrade Cost", and
            // the window then shows cost × 0.75.
            Activate(t, m, "-" + (1f - m._bufValue) * 100f + "% Upgrade Cost");
            game.Step(1);
            Assert.Equal(cost.Multiply(m._bufValue).ToString(), upgrade.needValue.text);

            // One second past the effect time the skill is cooling and the full price is back;
            // after the cooldown it is idle and the buff button shows again.
            game.Run(m._effectTimeSec + 1);
            Assert.Equal(EManagerStatus.Cooling, m._status);
            Assert.Equal(cost.ToString(), upgrade.needValue.text);
            game.Run(m._effectCoolTimeSec);
            Assert.Equal(EManagerStatus.Idle, m._status);
            Assert.True(Portrait(t).buffBtn.activeSelf);
            upgrade.Close();
        }

        /// <summary>
        /// A portrait made for its manager waves once, then idles again.
        /// </summary>
        [Fact]
        public void AnAssignedManagerWavesAndGoesBackToIdling()
        {
            HireAndAssign(E, EManagerBufKind.LoadingSpeed);
            ManagerView portrait = Portrait(E);
            // Starts the portrait's one-time animation. The current track, read by reflection from
            // Spine's private field, must be back to daiji 1.5 s later.
            portrait.SetAnimation();
            game.Run(1.5f);
            object current = typeof(Spine.AnimationState).GetField("current", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(portrait.skeleton.AnimationState);
            Assert.Equal("daiji", current.ToString());
        }

        [Fact]
        public void AnAdClearsTheCooldown()
        {
            ManagerItem m = HireAndAssign(W, EManagerBufKind.LoadingSpeed);
            ManagerView portrait = Portrait(W);
            Activate(W, m, m._bufValue + "x extra Loading Speed");
            Assert.True(portrait.coolText.gameObject.activeSelf);
            Assert.False(portrait.buffBtn.activeSelf);
            game.Run(m._effectTimeSec + 1);
            Assert.Equal(EManagerStatus.Cooling, m._status);
            Assert.True(portrait.adBtn.activeSelf);

            // The ad button shows while cooling. Watching the ad in the clear-time window sets
            // Idle and refills the time left to the full effect time.
            portrait.ADClick();
            game.Step(1);
            vm.clearTime.GetComponent<ClearTimeWinView>().WatchAD();
            game.Step(2);

            Assert.False(vm.clearTime.activeSelf);
            Assert.Equal(EManagerStatus.Idle, m._status);
            Assert.Equal(m._effectTimeSec, m._timeLeftSec);
            Assert.True(portrait.buffBtn.activeSelf);
            Assert.False(portrait.coolText.gameObject.activeSelf);
        }

        [Fact]
        public void ASkillCannotRestartWhileCoolingAndIdlesWithItsTimeBack()
        {
            // Effect 2 s, cooldown 6 s. A tick while idle does nothing, two ticks after Effective
            // start cooling, and the Effective during cooling is ignored. Five more ticks still
            // leave it cooling, and the sixth returns it to Idle with 2 s restored. Each change is
            // reported once.
            ManagerItem m = new ManagerItem { _effectTimeSec = 2, _timeLeftSec = 2, _effectCoolTimeSec = 6 };
            List<EManagerStatus> seen = new List<EManagerStatus>();
            m.handler += seen.Add;
            m.UpdateSec();
            m.Effective();
            m.UpdateSec();
            m.UpdateSec();
            m.Effective();
            for (int i = 0; i < 5; i++) m.UpdateSec();
            Assert.Equal(EManagerStatus.Cooling, m._status);
            m.UpdateSec();

            Assert.Equal(2, m._timeLeftSec);
            Assert.Equal(new[] { EManagerStatus.InEffect, EManagerStatus.Cooling, EManagerStatus.Idle }, seen);
        }

        /// <summary>
        /// A value of 0 marks a pair with no skill value: loading speed for shafts, mining speed
        /// for warehouses, and title 3 for shaft mining speed.
        /// </summary>
        [Theory]
        [InlineData(S, EManagerBufKind.MiningSpeed, 2, 2f)]
        [InlineData(S, EManagerBufKind.LoadingSpeed, 0, 0f)]
        [InlineData(S, EManagerBufKind.MiningSpeed, 3, 0f)]
        [InlineData(E, EManagerBufKind.LoadingSpeed, 1, 1f)]
        [InlineData(W, EManagerBufKind.LoadingSpeed, 0, 0.5f)]
        [InlineData(W, EManagerBufKind.UpgradeCost, 1, 0.75f)]
        [InlineData(W, EManagerBufKind.MiningSpeed, 2, 0f)]
        public void TheSkillValueComesFromTheTableByKindAndTitle(EManagerType t, EManagerBufKind kind, int title, float value)
        {
            Assert.Equal(value, BufValue(t, kind, title));
        }

        /// <summary>
        /// Hires in a mine no scene shows until every kind of the slot's pool came up.
        /// </summary>
        [Theory]
        [InlineData(S, EManagerBufKind.MiningSpeed)]
        [InlineData(E, EManagerBufKind.LoadingSpeed)]
        [InlineData(W, EManagerBufKind.LoadingSpeed)]
        public void EveryHiredManagerGetsTheSkillOfHisKindAndTitle(EManagerType t, EManagerBufKind speed)
        {
            // Hires go to the spare mine so that no shown slot changes; they are removed before
            // the final check.
            MineType spare = (MineType)99;
            HashSet<EManagerBufKind> kinds = new HashSet<EManagerBufKind>();
            // Hires up to 100 times, stopping once three different kinds have come up.
            for (int i = 0; i < 100 && kinds.Count < 3; i++)
            {
                ManagerItem m = null;
                Do(t, () => Shafts.AddNewHireManager(spare, ref m), () => Lifts.AddNewHireManager(spare, ref m),
                    () => Houses.AddNewHireManager(spare, ref m));
                kinds.Add(m._bufKind);
                Assert.Equal(t, m._type);
                Assert.True(m._bufValue > 0, m._bufKind + " " + m._title + " hired with no skill value");
                Assert.Equal(BufValue(t, m._bufKind, (int)m._title), m._bufValue);
                // Effect time is 60 s plus 30 s per title, e.g. title 2 gives 120 s and a cooldown
                // three times as long, 360 s.
                Assert.Equal(60 + 30 * (int)m._title, m._effectTimeSec);
                Assert.Equal(3 * m._effectTimeSec, m._effectCoolTimeSec);
            }
            Managers(t, spare).ForEach(m => Do(t, () => Shafts.RemoveManager(spare, m),
                () => Lifts.RemoveManager(spare, m), () => Houses.RemoveManager(spare, m)));
            // Each type's pool is exactly UpgradeCost, MovementSpeed and that type's own speed
            // kind.
            Assert.True(kinds.SetEquals(new[] { EManagerBufKind.UpgradeCost, EManagerBufKind.MovementSpeed, speed }), string.Join(",", kinds));
        }

        [Theory]
        [InlineData(S)]
        [InlineData(E)]
        [InlineData(W)]
        public void UnassigningAManagerEndsHisSkillAtTheNextSecond(EManagerType t)
        {
            ManagerItem m = HireAndAssign(t, EManagerBufKind.MovementSpeed);
            // Starts the skill directly, without the window, then unassigns the manager's slot
            // through the data manager.
            m.Effective();
            int slot = Portrait(t).index;
            Do(t, () => Shafts.UnassignedManager(main.area, slot), () => Lifts.UnassignedManager(main.area, slot),
                () => Houses.UnassignedManager(main.area, slot));

            // 1.1 s is enough to pass one second tick, after which the manager is out of the slot
            // and the skill is cooling.
            game.Run(1.1f);

            Assert.Equal(0, m._assignObjectID);
            Assert.Equal(EManagerStatus.Cooling, m._status);
        }
    }
}
