/*
 * Keeps the main screen's header and popup windows in step with game data. Start and the warehouse
 * data manager's change events push gold, diamonds and the idle rate into three Text fields, while
 * Update toggles the achievement marker. Most Open methods activate a panel only when it is
 * inactive, and write any data the panel needs onto its component before calling SetActive. The
 * manager-list methods act on the list only while it is open. RefreshIdleCoin derives the
 * per-second idle rate from the current area's elevator, shaft and warehouse extraction.
 */
using UnityEngine;
using UnityEngine.UI;

public class ViewManager : TalroDorHelper
{
    // 更多界面
    public GameObject managersList;                     //工人列表
    public GameObject upgradeDialog;                    //升级界面
    public GameObject offlineView;                      //离线界面
    public GameObject boostsShop;                       //增益商店
    public GameObject boostsView;                       //增益
    public GameObject confirmWin;                       //确认窗口
    public GameObject promptPrefab;                     //提示窗口
    public Transform promptContent;                     //提示View
    public GameObject diamondStore;                     //钻石充值
    public GameObject sellManagerWin;                   //工人解雇界面
    public GameObject AdBoost;                          //广告增益界面
    public GameObject mineOverview;                      //矿层总览
    public GameObject achievement;                      //成就界面
    public GameObject dial;                             //转盘界面
    public GameObject sign;                             //签到界面
    public GameObject goldEffect;                       //金币特效滚动
    public GameObject diamondEffect;                    //钻石特效滚动
    public GameObject useBuff;                          //高级工人增益
    public GameObject clearTime;                        //秒杀倒计时
    public GameObject worldMap;                         //世界地图界面

    public Text gameCoinValue;                          //金币值
    public Text gameMoneyValue;                         //钻石值
    public Text idleValue;                              //挂机值
    public GameObject achievementEffect;                // 成就完成提示

    public GameObject dialBtn;                                            //转盘按钮


    // Start is called before the first frame update
    void Start()
    {
        // Fills all three header values once. Later gold and diamond changes arrive through the
        // events hooked in OnEnable, and both handlers also recompute the idle rate.
        RefreshGameCoin();
        RefreshGameMoney();
        RefreshIdleCoin();
       
        // The spin button is hidden when the stored "player_cheat" flag is true or the ad
        // manager's isGetDate is false. Nothing in this class shows it again afterwards.
        if (UserDefault.getInstance().getBoolForKey("player_cheat", false) || !EasyMobile.GalvelioAdManager.instance.isGetDate )
        {
            dialBtn.SetActive(false);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // The marker is toggled only when its state differs from the achievement check, so
        // SetActive is not called every frame.
        if (ZGameDataMgr._achievementMgr.HaveAchievementComplete() && !achievementEffect.activeSelf)
        {
            achievementEffect.SetActive(true);
        }else if(!ZGameDataMgr._achievementMgr.HaveAchievementComplete() && achievementEffect.activeSelf)
        {
            achievementEffect.SetActive(false);
        }
    }
    /// <summary>
    /// Subscribes while enabled and unsubscribes in OnDisable, so the warehouse data manager stops
    /// calling these refresh methods once this object is disabled.
    /// </summary>
    private void OnEnable()
    {
        ZGameDataMgr._warehouseDataMgr.ChangeNum += RefreshGameCoin;
        ZGameDataMgr._warehouseDataMgr.ChangeMoneyNum += RefreshGameMoney;
    }
    private void OnDisable()
    {
        ZGameDataMgr._warehouseDataMgr.ChangeNum -= RefreshGameCoin;
        ZGameDataMgr._warehouseDataMgr.ChangeMoneyNum -= RefreshGameMoney;
    }

    /// <summary>
    /// 打开工人列表
    /// </summary>
    public void OpenManagerList(EManagerType type,int index,int shaftIndex)
    {
        // The three values are set before SetActive, so they are in place when the list becomes
        // active. If the list is already open, they are simply overwritten.
        managersList.GetComponent<ManagersListView>().managerType = type;
        managersList.GetComponent<ManagersListView>().index = index;
        managersList.GetComponent<ManagersListView>().shaftIndex = shaftIndex;
        managersList.SetActive(true);
    }

    /// <summary>
    /// 刷新工人列表
    /// </summary>
    public void RefreshManagerList(EManagerType type,GameObject go,int index)
    {
        // The list view is refreshed only while it is open, but the shaft managers on the main
        // view are refreshed in every case.
        if(managersList.activeSelf)
        {
            managersList.GetComponent<ManagersListView>().RefreshView(go);
        }

        mainView.RefreshShaftManagers(type, index);
    }

    /// <summary>
    /// 在工人列表中移除节点
    /// </summary>
    /// <param name="type"></param>
    /// <param name="go"></param>
    public void RemoveFromManagerList(EManagerType type,GameObject go)
    {
        if (managersList.activeSelf)
        {
            managersList.GetComponent<ManagersListView>().RemoveFromManagerList(go);
        }
    }

    /// <summary>
    /// 获取在工人列表中的Cell
    /// </summary>
    /// <returns></returns>
    public GameObject GetManagerCell()
    {
        // Returns null while the list is closed, so callers must check the result before using it.
        if(managersList.activeSelf)
        {
           return managersList.GetComponent<ManagersListView>().GetFirstManagerCell();
        }

        return null;
    }

    /// <summary>
    /// 打开升级界面
    /// </summary>
    public void OpenUpgradeView(EManagerType type,int index = 1)
    {
        // index defaults to 1 when the caller omits it.
        upgradeDialog.GetComponent<UpgradeView>().managerType = type;
        upgradeDialog.GetComponent<UpgradeView>().shaftIndex = index;
        upgradeDialog.SetActive(true);
    }

    /// <summary>
    /// 打开离线挂机界面
    /// </summary>
    public void OpenOfflineView()
    {
        // Activating an already active object does not rerun its enable callbacks, so an open
        // window is refreshed directly instead.
        if (!offlineView.activeSelf)
        {
            offlineView.SetActive(true);
        }
        else
        {
            offlineView.GetComponent<OfflineGainView>().RefreshView();
        }
    }

    /// <summary>
    /// 关闭离线挂机界面,并清零离线时长
    /// </summary>
    public void CloseOfflineView()
    {
        // The key is per area: for example, area 2 writes 0 to "Player_Offline_Sec2". It is
        // cleared even when the window was not open.
        UserDefault.getInstance().setIntegerForKey("Player_Offline_Sec" + mainView.area, 0);
        if (offlineView.activeSelf)
        {
            offlineView.SetActive(false);
        }
    }

    /// <summary>
    /// 打开增益商店
    /// </summary>
    public void OpenBoostsShop()
    {
        if(!boostsShop.activeSelf)
        {
            boostsShop.SetActive(true);
        }
    }

    /// <summary>
    /// 打开增益
    /// </summary>
    public void OpenBoostsView()
    {
        if (!boostsView.activeSelf)
        {
            boostsView.SetActive(true);
        }
    }

    /// <summary>
    /// 打开确认提示窗口
    /// </summary>
    public void OpenConfirmWindow(BoostItem boostData)
    {
        // Data is assigned only while the window is closed. A call made while it is open is
        // ignored and the earlier item stays.
        if(!confirmWin.activeSelf)
        {
            confirmWin.GetComponent<ConfirmWinView>().boostData = boostData;
            confirmWin.SetActive(true);
        }
    }

    /// <summary>
    /// 提示 + Prefab 方式
    /// </summary>
    /// <param name="msg">提示信息</param>
    /// 
    public void ShowPrompt(string msg)
    {
        // Each call instantiates a separate prompt, so several can stack under promptContent.
        // Passing false to SetParent keeps the prefab's local layout values rather than its world
        // position.
        GameObject go = Instantiate(promptPrefab);
        go.transform.SetParent(promptContent, false);
        go.GetComponent<PromptView>().Show(msg);
    }

    /// <summary>
    /// 打钻石商店界面
    /// </summary>
    public void OpenDiamondStore()
    {
        if (!diamondStore.activeSelf)
        {
            diamondStore.SetActive(true);
        }
    }

    /// <summary>
    /// 打开解雇工人窗口
    /// </summary>
    /// <param name="manager"></param>
    /// <param name="go"></param>
    public void OpenSellManagerWin(ManagerItem manager,GameObject go)
    {
        // As with the confirm window, the manager and cell are written only when the window is
        // closed; otherwise the call does nothing.
        if (!sellManagerWin.activeSelf)
        {
            sellManagerWin.GetComponent<SellManagerView>().manager = manager;
            sellManagerWin.GetComponent<SellManagerView>().managerCell = go;
            sellManagerWin.SetActive(true);
        }
    }

    /// <summary>
    /// 金币特效飞动
    /// </summary>
    public void ShowGoldEffect()
    {
        // Starts the flying effect and plays the matching sound together.
        goldEffect.GetComponent<MoveManager>().StartMove();
        soundManager.SoundGetGold();
    }

    /// <summary>
    /// 钻石特效飞动
    /// </summary>
    public void ShowDiamondEffect()
    {
        diamondEffect.GetComponent<MoveManager>().StartMove();
        soundManager.SoundGetDiamond();
    }

    /// <summary>
    /// 打开高级工人增益界面
    /// </summary>
    public void OpenUseBuffView(ManagerItem manager)
    {
        // Manager data is passed only on opening; calls made while the window is already open are
        // ignored.
        if(!useBuff.activeSelf)
        {
            useBuff.GetComponent<UseBuffWinView>().manager = manager;
            useBuff.SetActive(true);
        }
    }
    /// <summary>
    /// 刷新金币
    /// </summary>
    private void RefreshGameCoin()
    {
        gameCoinValue.text = ZGameDataMgr._warehouseDataMgr.gameCoin.ToString();
        // The idle rate is recalculated after every coin change, not only at start.
        RefreshIdleCoin();
    }

    /// <summary>
    /// 打开广告增益页面
    /// </summary>
    public void OpenADBoost()
    {
        if (!AdBoost.activeSelf)
        {
            AdBoost.SetActive(true);
        }
    }

    /// <summary>
    /// 打开矿层总览界面
    /// </summary>
    public void OpenManagerOverview()
    {
        if (!mineOverview.activeSelf)
        {
            mineOverview.SetActive(true);
        }
    }

    /// <summary>
    /// 打开成就界面
    /// </summary>
    public void OpenAchievement()
    {
        if (!achievement.activeSelf)
        {
            achievement.SetActive(true);
        }
    }

    /// <summary>
    /// 打开转盘界面
    /// </summary>
    public void OpenDialView()
    {
        if (!dial.activeSelf)
        {
            dial.SetActive(true);
        }
    }

    /// <summary>
    /// 打开签到界面
    /// </summary>
    public void OpenSignView()
    {
        if (!sign.activeSelf)
        {
            sign.SetActive(true);
        }
    }

    /// <summary>
    /// 秒杀倒计时界面
    /// </summary>
    public void OpenClearTimeView(ManagerItem manager)
    {
        // The manager is handed over only when the countdown window is closed.
        if (!clearTime.activeSelf)
        {
            clearTime.GetComponent<ClearTimeWinView>().manager = manager;
            clearTime.SetActive(true);
        }
    }

    /// <summary>
    /// 打开世界地图界面
    /// </summary>
    public void OpenWorldMap()
    {
        if (!worldMap.activeSelf)
        {
            worldMap.SetActive(true);
        }
    }

    /// <summary>
    /// 刷新钻石
    /// </summary>
    private void RefreshGameMoney()
    {
        gameMoneyValue.text = ZGameDataMgr._warehouseDataMgr.gameMoney.ToString();
        RefreshIdleCoin();
    }

    /// <summary>
    /// 计算挂机产出值
    /// </summary>
    public void RefreshIdleCoin()
    {
        // Each extraction rate is read for the current area, with false as the second argument for
        // all three stages.
        BigNumber elevator = ZGameDataMgr._elevatorDataMgr.GetExtractionByID(mainView.area, false);
        BigNumber shaft = ZGameDataMgr._shaftDataMgr.GetExtractionByID(mainView.area, false);
        BigNumber warehouse = ZGameDataMgr._warehouseDataMgr.GetExtractionByID(mainView.area, false);

        // The idle rate is limited by the slowest of the three stages; for example, rates of 50,
        // 30 and 40 give 30.
        BigNumber perSec =  BigNumber.Min(elevator, shaft, warehouse);

        // If any stage produces nothing, the chain yields nothing, so the rate is forced to zero
        // with units reset to 1.
        if(elevator.number == 0 || shaft.number == 0 || warehouse.number == 0)
        {
            perSec.number = 0;
            perSec.units = 1;
        }

        // The minimum is scaled by a tenth of the boost effect. With a minimum of 30 and a boost
        // effect of 2, the factor is 0.2 and the label reads 6/s.
        BigNumber result = perSec.Multiply(0.1 * ZGameDataMgr._boostMgr.GetBoostEffect());

        idleValue.text = result.ToString() + "/s";
    }


}
