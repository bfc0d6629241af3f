/*
 * Runs the manager list popup for one shaft, elevator or warehouse. Each time it is enabled, it
 * builds a cell for every manager of its type that is either unassigned or assigned to this
 * object. Each time it is disabled, it destroys those cells. The cell assigned to this object sits
 * in assignedContent and the rest go to unassignedContent. RefreshView swaps cells between the two
 * after an assignment changes. Hiring charges the current price, adds an unassigned cell and
 * refreshes the price. The hire button's interactable state follows the warehouse coin total
 * through the ChangeNum event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ManagersListView : TalroDorHelper
{
    public Text title;
    public EManagerType managerType;
    public Transform assignedContent;
    public Transform unassignedContent;
    public Text costText;
    public Button hireBtn;
    public Text btnText;
    /// <summary>
    /// Refilled by the data manager through ref on every enable and cleared on disable.
    /// </summary>
    private List<ManagerItem> managerList = new List<ManagerItem>();
    /// <summary>
    /// Every cell this view created is listed here, so OnDisable can destroy them all.
    /// </summary>
    private List<GameObject> managerCells = new List<GameObject>();   
    public GameObject cellObject;
    public int index;
    /// <summary>
    /// Cached hire price. It is used for the affordability checks and must be refreshed by
    /// RefreshCostView before RefreshBtnState compares against it.
    /// </summary>
    private BigNumber costCoin = new BigNumber();
    public int shaftIndex;
    private void OnEnable()
    {
        
        ZGameDataMgr._warehouseDataMgr.ChangeNum += RefreshBtnState;
        InintView();
    }
    private void OnDisable()
    {
        ZGameDataMgr._warehouseDataMgr.ChangeNum -= RefreshBtnState;
        foreach (GameObject go in managerCells)
        {
            Destroy(go);
        }
        managerCells.Clear();
        managerList.Clear();
    }

    /// <summary>
    /// The order matters: the price has to be loaded before the button state is checked against it.
    /// </summary>
    private void InintView()
    {
        InitManagers();
        RefreshCostView();
        RefreshBtnState();
    }

    private void InitManagers()
    {
        
        switch (managerType)
        {
            case EManagerType.Elevator:
                ZGameDataMgr._elevatorDataMgr.GetEleManagerList(mainView.area, ref managerList);
                title.text = ConfigFileMgr.GetContentByKey("ElevatorManager");
                break;
            case EManagerType.Shaft:
                ZGameDataMgr._shaftDataMgr.GetShaftManagerList(mainView.area, ref managerList);
                title.text = ConfigFileMgr.GetContentByKey("ShaftManager");
                break;
            case EManagerType.Warehouse:
                ZGameDataMgr._warehouseDataMgr.GetWarehouseManagerList(mainView.area, ref managerList);
                title.text = ConfigFileMgr.GetContentByKey("WarehouseManager");
                break;
        }
        foreach (ManagerItem manager in managerList)
        {
            // Managers assigned to another object are skipped. _assignObjectID equal to index
            // means this object's manager, and 0 means unassigned.
            if (manager._assignObjectID == index || manager._assignObjectID ==0)
            {
                GameObject go = Instantiate(cellObject);
                go.transform.localScale = Vector3.one;
                go.GetComponent<ManagerCellView>().managerInfo = manager;
                go.GetComponent<ManagerCellView>().index = index;
                go.GetComponent<ManagerCellView>().shaftIndex = shaftIndex;
                managerCells.Add(go);
                if (manager._assignObjectID == index)
                {
                    // The assigned cell is parented without keeping world position and centered in
                    // its slot. Unassigned cells are appended to the list container.
                    go.transform.SetParent(assignedContent,false);
                    go.transform.localPosition = Vector3.zero;
                }
                else
                {
                    go.transform.SetParent(unassignedContent);
                }
                go.transform.localScale = Vector3.one;
            }
        }
    }

    public void HireManager()
    {
        soundManager.SoundHireClick();
        // Affordability is checked against the cached costCoin, which RefreshCostView keeps up to
        // date.
        if (ZGameDataMgr._warehouseDataMgr.gameCoin.IsBiggerThan(costCoin))
        {
            ManagerItem manager=new ManagerItem();
            BigNumber cost = new BigNumber();
            switch (managerType)
            {
                case EManagerType.Shaft:
                    // The price is read before AddNewHireManager, so the charge is the price
                    // before this hire. RefreshCostView then loads the next price.
                    cost = ZGameDataMgr._shaftDataMgr.GetHireManagerCost(mainView.area);
                    ZGameDataMgr._shaftDataMgr.AddNewHireManager(mainView.area,ref manager);
                    break;
                case EManagerType.Elevator:
                    cost = ZGameDataMgr._elevatorDataMgr.GetHireManagerCost(mainView.area);
                    ZGameDataMgr._elevatorDataMgr.AddNewHireManager(mainView.area, ref manager);
                    break;
                case EManagerType.Warehouse:
                    cost = ZGameDataMgr._warehouseDataMgr.GetHireManagerCost(mainView.area);
                    ZGameDataMgr._warehouseDataMgr.AddNewHireManager(mainView.area, ref manager);
                    break;
            }
            RefreshCostView();
            ZGameDataMgr._achievementMgr.CompleteAchievement(AchievementType.MANAGER_HIRE, 1);
            ZGameDataMgr._warehouseDataMgr.MinusGameCoin(cost);
            // The new manager always starts unassigned, so its cell goes to the end of the
            // unassigned list.
            GameObject go = Instantiate(cellObject);
            go.GetComponent<ManagerCellView>().managerInfo = manager;
            go.GetComponent<ManagerCellView>().index = index;
            go.GetComponent<ManagerCellView>().shaftIndex = shaftIndex;
            managerCells.Add(go);
            go.transform.SetParent(unassignedContent);
            go.transform.localScale = Vector3.one;
        }
        else
        {
            Debug.Log("金币不足");
        }
        // The guide advances whether or not the hire went through.
        guideController.DoNextGuide();
    }

    private void RefreshCostView()
    {
        
        switch (managerType)
        {
            case EManagerType.Elevator:
                costCoin = ZGameDataMgr._elevatorDataMgr.GetHireManagerCost(mainView.area);
                break;
            case EManagerType.Shaft:
                costCoin = ZGameDataMgr._shaftDataMgr.GetHireManagerCost(mainView.area);
                break;
            case EManagerType.Warehouse:
                costCoin = ZGameDataMgr._warehouseDataMgr.GetHireManagerCost(mainView.area);
                break;
        }
        costText.text = costCoin.ToString();
    }

    /// <summary>
    /// Keeps at most one cell under assignedContent. Moving a cell out sends it back to the
    /// unassigned list. Moving a cell in first sends any current occupant, child 0, to the
    /// unassigned list.
    /// </summary>
    public void RefreshView(GameObject go)
    {
        if (go.transform.parent == assignedContent)
        {
            go.transform.SetParent(unassignedContent,false);
            go.GetComponent<ManagerCellView>().RefreshBtnText();
        }
        else
        {
            if (assignedContent.childCount > 0)
            {
                // The displaced cell's text is refreshed from its data before it moves, so the
                // data must already show it as unassigned.
                assignedContent.GetChild(0).GetComponent<ManagerCellView>().RefreshBtnText();
                assignedContent.GetChild(0).transform.SetParent(unassignedContent, false);
               
            }
            go.transform.SetParent(assignedContent,false);
            go.transform.localPosition = Vector3.zero;
            go.GetComponent<ManagerCellView>().RefreshBtnText();
        }
    }

    /// <summary>
    /// Runs on enable, after RefreshCostView, and whenever the warehouse raises ChangeNum. An
    /// unaffordable price disables the button and turns the price text red.
    /// </summary>
    private void RefreshBtnState()
    {
        if (ZGameDataMgr._warehouseDataMgr.gameCoin.IsBiggerThan(costCoin))
        {
            hireBtn.interactable = true;
            costText.color = new Color(1,1,1,1);
        }
        else
        {
            hireBtn.interactable = false;
            costText.color = new Color(1, 0, 0, 1);
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so removing the object from the list straight
    /// after is valid.
    /// </summary>
    public void RemoveFromManagerList(GameObject go)
    {
        Destroy(go);
        managerCells.Remove(go);
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Returns the first cell in creation order: the assigned cell if there is one, otherwise the
    /// first unassigned cell. Returns null when the list is empty.
    /// </summary>
    public GameObject GetFirstManagerCell()
    {
        if (managerCells.Count > 0)
        {
            return managerCells[0];
        }

        return null;

    }

    public void Close()
    {
        // Deactivating triggers OnDisable, which unsubscribes and destroys the cells.
        this.gameObject.SetActive(false);
        soundManager.SoundUIQuit();
        guideController.DoNextGuide();
    }
}
