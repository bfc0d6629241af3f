/*
 * Checks the manager overview window against the game's data managers. It covers the header
 * totals, one cell per shaft with its manager's name, level and output, an elevator shown with no
 * manager, and a shaft cell's skill button and timer as the skill is used, cools down and returns
 * to idle. The constructor removes the elevator's managers, hires one shaft manager and opens the
 * overview one frame before each test. Dispose closes the overview and removes that manager again.
 * The class is in the shared "Game" collection, so whatever a test leaves behind is still there
 * for the next suite.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Tests
{
    [Collection("Game")]
    public class OverviewTests : IDisposable
    {
        readonly GameFixture game;
        readonly MainView main;
        readonly ViewManager vm;
        /// <summary>
        /// These read the global managers on every access, so they always reach the instances the
        /// fixture's game is using.
        /// </summary>
        static ShaftDataMgr Shafts => ZGameDataMgr._shaftDataMgr;
        static ElevatorDataMgr Lifts => ZGameDataMgr._elevatorDataMgr;
        static WarehouseDataMgr Houses => ZGameDataMgr._warehouseDataMgr;
        readonly ShaftItem shaft;
        readonly ManagerItem shaftManager;

        /// <summary>
        /// A shaft manager on the first shaft, none on the elevator; the overview opened.
        /// </summary>
        public OverviewTests(GameFixture fixture)
        {
            game = fixture;
            // Every suite in the collection sets this guide flag to true before it works with the
            // views.
            UserDefault.getInstance().setBoolForKey("player_guide", true);
            main = game.Find<MainView>();
            vm = game.Find<ViewManager>();
            shaft = main.GetFirstShaft().GetComponent<ShaftItemView>().shaftData;
            List<ManagerItem> managers = new List<ManagerItem>();
            // Every elevator manager is gathered first and removed after. With none left, the
            // overview draws the elevator with the unassigned cell type.
            Lifts.GetEleManagerList(main.area, ref managers);
            managers.ForEach(m => Lifts.RemoveManager(main.area, m));
            main.RefreshShaftManagers(EManagerType.Elevator, 0);
            // The hire is kept in a field so Dispose can remove it. It goes to the first shaft,
            // whose cell the tests read as content3's first child.
            Shafts.AddNewHireManager(main.area, ref shaftManager);
            Shafts.AssignedManager(main.area, shaftManager, shaft.index);
            // Each refresh runs after its data change, so the shaft and elevator views show the
            // new assignments before the overview is built.
            main.RefreshShaftManagers(EManagerType.Shaft, 0);
            vm.OpenManagerOverview();
            // One frame lets the newly opened overview fill its cells before any test reads them.
            game.Step(1);
        }

        public void Dispose()
        {
            // The window is closed before the manager is removed, so no open cell still shows a
            // manager that is gone.
            vm.mineOverview.GetComponent<MineOverviewView>().Close();
            Shafts.RemoveManager(main.area, shaftManager);
            main.RefreshShaftManagers(EManagerType.Shaft, 0);
            game.Step(1);
        }

        [Fact]
        public void TheOverviewShowsEachPartsOutputAndItsManager()
        {
            MineOverviewView view = vm.mineOverview.GetComponent<MineOverviewView>();
            // The three totals are the warehouse, the elevator and the shafts in that order, each
            // with a space before "/s"; the per-cell output checked below has no space.
            Assert.Equal(Houses.GetExtractionByID(main.area, true) + " /s", view.transportation1.text);
            Assert.Equal(Lifts.GetExtractionByID(main.area, true) + " /s", view.transportation2.text);
            Assert.Equal(Shafts.GetExtractionByID(main.area, true) + " /s", view.transportation3.text);
            // The overview has one cell per shaft in this mine.
            Assert.Equal(Shafts.GetShaftCount(main.area), view.content3.childCount);

            OverviewCellView cell = view.content3.GetChild(0).GetComponent<OverviewCellView>();
            Assert.Equal(shaftManager._name, cell.name.text);
            // The first shaft's cell is labelled as "Mineshaft 1" followed by its level.
            Assert.Equal("Mineshaft 1 Level " + shaft.level, cell.info.text);
            Assert.Equal(LShaftManager.GetExtraction(shaft) + "/s", cell.extraction.text);
            // The constructor removed every elevator manager, so the elevator's cell is the
            // unassigned kind and shows only the elevator's level.
            OverviewCellUnassignedView elevator = view.content2.GetChild(0).GetComponent<OverviewCellUnassignedView>();
            Assert.Equal("Elevator Level " + Lifts.GetElevatorByID(main.area).level, elevator.name.text);
            // The warehouse section holds a single child.
            Assert.Equal(1, view.content1.childCount);
        }

        /// <summary>
        /// The cell's text is made in Update, before the second's tick of its frame.
        /// </summary>
        void ShowsTimeLeft(string label, OverviewCellView cell)
        {
            int left = shaftManager._timeLeftSec;
            Assert.Contains(cell.duration.text, new[] { label + CSharpUtils.SecondToHMS(left), label + CSharpUtils.SecondToHMS(left + 1) });
        }

        [Fact]
        public void AManagersCellFollowsHisSkill()
        {
            // The cell starts idle: its button is enabled and it shows the skill's full duration.
            OverviewCellView cell = vm.mineOverview.GetComponent<MineOverviewView>().content3.GetChild(0).GetComponent<OverviewCellView>();
            Assert.True(cell.bufBtn.interactable);
            Assert.Equal("Duration: " + CSharpUtils.SecondToHMS(shaftManager._effectTimeSec), cell.duration.text);

            // One frame opens the use-buff window, which must be bound to this exact manager
            // object. The two frames after WatchAD let the ad's result arrive.
            cell.BuffClick();
            game.Step(1);
            Assert.Same(shaftManager, vm.useBuff.GetComponent<UseBuffWinView>().manager);
            vm.useBuff.GetComponent<UseBuffWinView>().WatchAD();
            game.Step(2);
            Assert.False(cell.bufBtn.interactable);
            // While the skill runs, the button is disabled and the label counts the time left.
            ShowsTimeLeft("Duration: ", cell);

            // Running one second past the effect time ends the skill. The extra frame lets the
            // cell redraw with the cooling label.
            game.Run(shaftManager._effectTimeSec + 1);
            game.Step(1);
            Assert.Equal(EManagerStatus.Cooling, shaftManager._status);
            ShowsTimeLeft("Ready in ", cell);
            // No frame is stepped after Idle, so the button must follow the manager's status at
            // once.
            shaftManager.Idle();
            Assert.True(cell.bufBtn.interactable);
        }
    }
}
