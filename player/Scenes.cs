/*
 * Builds the game's scenes in code and registers each builder with EngineLoop under its scene
 * name, so loading a name runs the matching builder. BuildMine creates the camera, canvas, mine
 * views, the ViewManager with its windows and the guide, then wires prefabs, arrays and references
 * between them. Small helpers create named objects under a parent, inactive windows, prefab
 * templates, seven-day arrays, fly effects and canvas highlights. Register has to run before any
 * scene is loaded by name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

/// <summary>
/// The scenes, built in code as the scene files wired them: "Launch" and "Mine1".."Mine5".
/// Only what the stand-in cannot guess is set here (windows, prefabs, arrays, the mine type);
/// every other reference is the stand-in's blank object.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        EngineLoop.RegisterScene("Launch", BuildLaunch);
        for (int i = 1; i <= 5; i++)
        {
            // The loop variable is copied into a fresh local on each pass so each lambda keeps its
            // own area; capturing i itself would hand every mine scene the value 6 left after the
            // loop, while the copy gives Mine3 the area (MineType)3.
            MineType area = (MineType)i;
            EngineLoop.RegisterScene("Mine" + i, () => BuildMine(area));
        }
    }

    static void BuildLaunch()
    {
        // The launch scene holds only the launch component and the two ad managers.
        Obj("Launch", null).AddComponent<LoadLaunchInterstitalAd>();
        Obj("GalvelioAdManager", null).AddComponent<GalvelioAdManager>();
        Obj("BUAdManager", null).AddComponent<BUAdManager>();
    }

    static void BuildMine(MineType area)
    {
        // The same camera is passed on below as the guide's uiCam.
        Camera camera = Obj("Main Camera", null).AddComponent<Camera>();
        GameObject canvas = Obj("Canvas", null);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<CanvasScaler>();
        canvas.AddComponent<AdapterHelper>();
        Transform ui = canvas.transform;
        Obj("SoundManager", null).AddComponent<SoundManager>();

        // The mine: shafts, elevator and warehouse, each with its manager portrait.
        MainView main = Obj("MainView", ui).AddComponent<MainView>();
        main.area = area;
        main.shaftItemPrefab = ShaftItemPrefab();
        main.shaftLockPrefab = Prefab<ShaftLockView>("ShaftLock").gameObject;
        main.barrierPrefab = Prefab<ShaftBarrierView>("Barrier").gameObject;
        ElevatorView elevator = Obj("Elevator", ui).AddComponent<ElevatorView>();
        elevator.manager.AddComponent<ManagerView>();
        elevator.manager.AddComponent<Canvas>();
        main.elevator = elevator.gameObject;
        WarehouseView warehouse = Obj("Warehouse", ui).AddComponent<WarehouseView>();
        warehouse.manager.AddComponent<ManagerView>();
        warehouse.manager.AddComponent<Canvas>();
        // The carried amount's label and icon show only on the way back.
        TransporterView transporter = Prefab<TransporterView>("Transporter");
        transporter.valueText.gameObject.SetActive(false);
        transporter.iconImg.gameObject.SetActive(false);
        warehouse.tranPrefab = transporter.gameObject;
        main.warehouse = warehouse.gameObject;

        // The windows, inactive until opened, and the top bar.
        ViewManager vm = Obj("ViewManager", ui).AddComponent<ViewManager>();
        ManagersListView managers = Window<ManagersListView>(ui, out vm.managersList);
        managers.cellObject = Prefab<ManagerCellView>("ManagerCell").gameObject;
        managers.cellObject.GetComponent<ManagerCellView>().assignBtn.AddComponent<Canvas>();
        UpgradeView upgrade = Window<UpgradeView>(ui, out vm.upgradeDialog);
        // Each row's background, which the row colours.
        upgrade.upgradeCellPrefab = Prefab<Image>("UpgradeCell").gameObject;
        upgrade.upgradeCellPrefab.AddComponent<UpgradeCellView>();
        // With four steps the scrollbar handle snaps to the values 0, 1/3, 2/3 and 1, and
        // OnValueChanged receives those snapped values.
        upgrade.scrollbar.numberOfSteps = 4;
        upgrade.scrollbar.onValueChanged.AddListener(upgrade.OnValueChanged);
        Window<OfflineGainView>(ui, out vm.offlineView);
        BoostsShopView boostsShop = Window<BoostsShopView>(ui, out vm.boostsShop);
        boostsShop.shopItem = Prefab<BoostShopItemView>("BoostShopItem").gameObject;
        boostsShop.skillpointItem = Prefab<SkillpointShopItemView>("SkillpointItem").gameObject;
        BoostsView boosts = Window<BoostsView>(ui, out vm.boostsView);
        boosts.item = Prefab<BoostItemView>("BoostItem").gameObject;
        boosts.usingItem = Prefab<BoostUsingView>("BoostUsing").gameObject;
        Window<ConfirmWinView>(ui, out vm.confirmWin);
        vm.promptPrefab = Prefab<PromptView>("Prompt").gameObject;
        vm.promptContent = Obj("Prompts", ui).transform;
        DiamondStoreView store = Window<DiamondStoreView>(ui, out vm.diamondStore);
        store.shopItem = Prefab<DiamondItemView>("DiamondItem").gameObject;
        Window<SellManagerView>(ui, out vm.sellManagerWin);
        Window<AdBoostView>(ui, out vm.AdBoost);
        MineOverviewView overview = Window<MineOverviewView>(ui, out vm.mineOverview);
        overview.overviewCell = Prefab<OverviewCellView>("OverviewCell").gameObject;
        overview.overviewCell2 = Prefab<OverviewCellUnassignedView>("OverviewCellUnassigned").gameObject;
        AchievementView achievement = Window<AchievementView>(ui, out vm.achievement);
        achievement.cellObject = Prefab<AchievementCellView>("AchievementCell").gameObject;
        Window<DialView>(ui, out vm.dial);
        LoginSignView sign = Window<LoginSignView>(ui, out vm.sign);
        // Each array has seven entries named with the prefix and the day number, so the day labels
        // are "Day1" through "Day7".
        sign.dayTexts = Days<Text>(sign.transform, "Day");
        sign.btns = Days<Button>(sign.transform, "SignBtn");
        sign.valueTexts = Days<Text>(sign.transform, "Value");
        sign.signedImgs = Days<Image>(sign.transform, "Signed");
        // Every signed mark starts hidden.
        foreach (Image img in sign.signedImgs)
        {
            img.gameObject.SetActive(false);
        }
        Window<UseBuffWinView>(ui, out vm.useBuff);
        Window<ClearTimeWinView>(ui, out vm.clearTime);
        Window<WorldMapView>(ui, out vm.worldMap);
        // Each effect flies towards its counter in the top bar, the coin label for gold and the
        // diamond label for diamonds.
        vm.goldEffect = FlyEffect("GoldEffect", ui, vm.gameCoinValue.transform);
        vm.diamondEffect = FlyEffect("DiamondEffect", ui, vm.gameMoneyValue.transform);
        vm.achievementEffect.SetActive(false);

        // The first-run guide and the objects it highlights.
        GuideController guideController = Obj("GuideController", ui).AddComponent<GuideController>();
        Guide guide = Obj("Guide", ui).AddComponent<Guide>();
        guide.gameObject.SetActive(false);
        guide.uiCam = camera;
        guide.upgradeBtn = Highlight(upgrade.btnUpgrade.gameObject);
        guide.upgradeCloseBtn = Highlight(Obj("CloseBtn", upgrade.transform));
        guide.hireBtn = Highlight(managers.hireBtn.gameObject);
        guide.managersCloseBtn = Highlight(Obj("CloseBtn", managers.transform));
        guide.elevatorManager = elevator.manager;
        guide.warehouseManager = warehouse.manager;
        GuideDialogue dialogue = Obj("GuideDialogue", ui).AddComponent<GuideDialogue>();
        dialogue.gameObject.SetActive(false);
        // The ten keys come out as "Guide01" through "Guide10", since the "00" format pads to two
        // digits: i = 0 gives 01 and i = 9 gives 10.
        dialogue.keys = new string[10];
        for (int i = 0; i < 10; i++)
        {
            dialogue.keys[i] = "Guide" + (i + 1).ToString("00");
        }
        guideController.guide = guide.gameObject;
        guideController.guideDialog = dialogue.gameObject;
    }

    static GameObject ShaftItemPrefab()
    {
        ShaftItemView shaft = Prefab<ShaftItemView>("ShaftItem");
        shaft.manager.AddComponent<ManagerView>();
        MinerView miner = Prefab<MinerView>("Miner");
        // Only the first miner gets the shaft's manager; ShaftItemView sets it.
        miner.manager = null;
        shaft.minerPrefab = miner.gameObject;
        // Adding a Canvas to these parts of the shaft template means every shaft made from it
        // carries them, so the guide can highlight them.
        Highlight(shaft.minerParent.gameObject);
        Highlight(shaft.upgradeBtn);
        Highlight(shaft.managerBtn);
        return shaft.gameObject;
    }

    static GameObject Obj(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // Passing false keeps the object's local position, rotation and scale rather than its
            // world placement.
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    static T Window<T>(Transform parent, out GameObject window) where T : Component
    {
        // The window is named after its component type, e.g. "UpgradeView", and is turned off
        // before the component is added so the component's Awake is deferred until the window is
        // first activated.
        window = Obj(typeof(T).Name, parent);
        window.SetActive(false);
        return window.AddComponent<T>();
    }

    static T Prefab<T>(string name) where T : Component
    {
        // Each call makes a new template object; callers store its GameObject in the prefab fields
        // and keep the typed component to set things up.
        return GameObject.CreatePrefab(name).AddComponent<T>();
    }

    static T[] Days<T>(Transform parent, string name) where T : Component
    {
        T[] days = new T[7];
        for (int i = 0; i < days.Length; i++)
        {
            days[i] = Obj(name + (i + 1), parent).AddComponent<T>();
        }
        return days;
    }

    static GameObject FlyEffect(string name, Transform parent, Transform target)
    {
        // An Animator and a MoveManager are added to the effect, and its target is swapped for the
        // given transform.
        GameObject effect = Obj(name, parent);
        effect.AddComponent<Animator>();
        MoveManager move = effect.AddComponent<MoveManager>();
        // Every child flies, so the blank target the stand-in gave goes.
        UnityEngine.Object.Destroy(move.target.gameObject);
        move.target = target;
        // The effect gets three child icons, "Icon0" through "Icon2".
        for (int i = 0; i < 3; i++)
        {
            Obj("Icon" + i, effect.transform);
        }
        return effect;
    }

    static GameObject Highlight(GameObject go)
    {
        // Only a Canvas is added, and the same object is returned so the call can sit inside an
        // assignment.
        go.AddComponent<Canvas>();
        return go;
    }
}
