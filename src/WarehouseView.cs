/*
 * Shows the current area's warehouse: its level, a row of transporter objects and an upgrade
 * arrow. OnEnable loads the warehouse and subscribes to level and gold changes. Start, which runs
 * after the first OnEnable, builds the view and manager state from that data. Transporters are
 * only ever added, counted by index, as the level-derived count grows. The arrow depends on gold,
 * the next level's cost and a discount that Update takes from a manager with an upgrade-cost buff;
 * Update redraws the arrow when that buff's status changes.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class WarehouseView : TalroDorHelper
{
    public GameObject tranporters;               //运货工人Parent
    public GameObject manager;                   //配置高级工人

    public GameObject tranPrefab;               //运货工Prefab

    public Text levelText;                          //等级

    public Image arrow;             //可升级箭头

    private WarehouseItem warehouseInfo;
    private ManagerItem managerInfo;        //高级工人

    /// <summary>
    /// Number of transporters created so far; it is also the index and x-position multiplier of the
    /// next one.
    /// </summary>
    private int index;                  //运货工标示

    private List<GameObject> tranportersList = new List<GameObject>();      //运货工容器

    /// <summary>
    /// Multiplier applied to the upgrade cost; 1 means full price.
    /// </summary>
    private float discount = 1;     //升级折扣

    /// <summary>
    /// Last manager status seen by Update, used to detect a change.
    /// </summary>
    private EManagerStatus curStatus;

    // Start is called before the first frame update
    void Start()
    {
        // warehouseInfo is set by OnEnable, which Unity calls before Start.
        if (warehouseInfo != null)
        {
            manager.GetComponent<ManagerView>().index = warehouseInfo.index;
            manager.GetComponent<ManagerView>().type = EManagerType.Warehouse;
            InitView();
            RefreshManager();
            RefreshArrow();
        }
    }

    private void OnEnable()
    {
        warehouseInfo = ZGameDataMgr._warehouseDataMgr.GetWarehouseByID(mainView.area);
        warehouseInfo.ChangeLevel += RefreshView;
        ZGameDataMgr._warehouseDataMgr.ChangeNum += RefreshArrow;
    }
    private void OnDisable()
    {
        warehouseInfo.ChangeLevel -= RefreshView;
        ZGameDataMgr._warehouseDataMgr.ChangeNum -= RefreshArrow;
    }

    /// <summary>
    /// 初始化运货工人
    /// </summary>
    private void InitView()
    {
        levelText.text = warehouseInfo.level + "";
        //运货工
        int number = LWarehouseManager.GetTransporters(warehouseInfo);
        // index keeps its value between calls, so RefreshView later creates only the transporters
        // beyond those already made.
        while (index < number)
        {
            CreateTranporter();
            index++;
        }
    }

    /// <summary>
    /// 刷新视图
    /// </summary>
    private void RefreshView()
    {
        levelText.text = warehouseInfo.level + "";

        // Transporters are added only when the count rises; none are removed here.
        int number = LWarehouseManager.GetTransporters(warehouseInfo);
        while (index < number)
        {
            CreateTranporter();
            index++;
        }
    }

    private void RefreshArrow()
    {
        BigNumber cost = LWarehouseManager.GetTotalUpdateCost(warehouseInfo, warehouseInfo.level + 1);
        // The arrow shows only below level 2400 and when gold IsBiggerThan the discounted
        // next-level cost; for example, a cost of 1000 with discount 0.8 is compared against 800.
        if (warehouseInfo.level < 2400   &&  ZGameDataMgr._warehouseDataMgr.gameCoin.IsBiggerThan(cost.Multiply(discount)))
        {
            arrow.gameObject.SetActive(true);
        }
        else
        {
            arrow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 生成运货员
    /// </summary>
    private void CreateTranporter()
    {
        GameObject tranporter = Instantiate(tranPrefab);
        tranporter.transform.SetParent(tranporters.transform, false);
        tranporter.transform.localScale = Vector3.one;

        // Transporters are spaced 8 units apart along x, so index 3 sits at 24.
        tranporter.GetComponent<RectTransform>().anchoredPosition = new Vector3(index * 8, 0, 0);
        tranporter.GetComponent<TransporterView>().warehouseInfo = warehouseInfo;
        tranporter.GetComponent<TransporterView>().index = index;

        // A new transporter waits on the first one when that one is already working, rather than
        // starting on its own.
        if(tranportersList.Count > 0 && tranportersList[0].GetComponent<TransporterView>().working)
        {
            tranporter.GetComponent<TransporterView>().WaitTransporter(tranportersList[0]);
        }

        tranportersList.Add(tranporter);

    }

    /// <summary>
    /// 升级
    /// </summary>
    public void UpgradeClick()
    {
        soundManager.SoundUIClick();
        viewManager.OpenUpgradeView(EManagerType.Warehouse, warehouseInfo.index);
    }

    /// <summary>
    /// 开始工作
    /// </summary>
    public void WorkClick()
    {
        soundManager.SoundMinerClick();
        // Transporters are started by click only when no manager is assigned.
        if (managerInfo == null)
        {
            foreach (GameObject tra in tranportersList)
            {
                tra.GetComponent<TransporterView>().MoveToWork(true);
            }
        }
    }

    /// <summary>
    /// 刷新管理员
    /// </summary>
    public void RefreshManager()
    {
        // The manager is re-read for this area and warehouse, then the manager view and every
        // transporter refresh from it.
        managerInfo = ZGameDataMgr._warehouseDataMgr.GetManagerItem(mainView.area, warehouseInfo.index);
        manager.GetComponent<ManagerView>().RefreshManager();
        foreach(var tran in tranportersList)
        {
            tran.GetComponent<TransporterView>().RefreshManager();
        }
        // A new or removed manager brings no discount until Update finds an upgrade-cost boost.
        discount = 1;
        RefreshArrow();
    }


    // Update is called once per frame
    void Update()
    {
        if (managerInfo != null && managerInfo._bufKind == EManagerBufKind.UpgradeCost)
        {
            if (managerInfo._status == EManagerStatus.InEffect)
            {
                // discount becomes the buff's value while the buff is in effect and 1 otherwise;
                // it is reassigned every frame.
                discount = managerInfo._bufValue;
            }
            else
            {
                discount = 1;
            }

            // The arrow is redrawn only when the status changes, not on every frame.
            if(curStatus != managerInfo._status)
            {
                curStatus = managerInfo._status;
                RefreshArrow();
            }
        }
    }
}
