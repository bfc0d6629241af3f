/*
 * Builds the mine overview panel for the current area each time it is enabled. It shows the
 * per-second extraction of the warehouse, elevator and shafts, and one row for the warehouse, the
 * elevator and each shaft. A row uses overviewCell when a manager is assigned and overviewCell2
 * when none is. The matching item is then set on whichever cell component the row has. All rows
 * are tracked so OnDisable can destroy them, and the scroll content height is resized to the row
 * count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class MineOverviewView : TalroDorHelper
{
    public Text transportation1;
    public Text transportation2;
    public Text transportation3;
    public Transform content1;
    public Transform content2;
    public Transform content3;
    public GameObject overviewCell;
    public GameObject overviewCell2;
    public RectTransform scrollContent;
   
    private List<GameObject> cells = new List<GameObject>();
    private void OnEnable()
    {
        InitView();
       
    }

    private void OnDisable()
    {
        foreach (GameObject go in cells)
        {
            Destroy(go);
        }
        cells.Clear();
        
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    private void InitView()
    {
        // The labels are reversed compared with the calls: transportation1 shows the warehouse, 2
        // the elevator and 3 the shaft rate.
        BigNumber warehouseExtraction = ZGameDataMgr._warehouseDataMgr.GetExtractionByID(mainView.area,true);
        BigNumber ElevatorExtraction = ZGameDataMgr._elevatorDataMgr.GetExtractionByID(mainView.area, true);
        BigNumber shaftExtraction = ZGameDataMgr._shaftDataMgr.GetExtractionByID(mainView.area, true);
        transportation1.text = warehouseExtraction.ToString() + " /s";
        transportation2.text = ElevatorExtraction.ToString() + " /s";
        transportation3.text = shaftExtraction.ToString() + " /s";
        WarehouseItem warehouseItem = ZGameDataMgr._warehouseDataMgr.GetWarehouseByID(mainView.area);
        ManagerItem warehouseManager = ZGameDataMgr._warehouseDataMgr.GetManagerItem(mainView.area, warehouseItem.index);
        GameObject warehouseCell = createCell(warehouseManager, content1);
        // createCell returns an OverviewCellView row only when a manager exists; otherwise the row
        // carries OverviewCellUnassignedView. This check picks which component receives the item.
        if (warehouseCell.GetComponent<OverviewCellView>() != null)
        {
            warehouseCell.GetComponent<OverviewCellView>().warehouseItem = warehouseItem;
        }
        else
        {
            warehouseCell.GetComponent<OverviewCellUnassignedView>().warehouseItem = warehouseItem;
        }
        ElevatorItem elevatorItem= ZGameDataMgr._elevatorDataMgr.GetElevatorByID(mainView.area);
        ManagerItem elevatorManager = ZGameDataMgr._elevatorDataMgr.GetManagerItem(mainView.area, elevatorItem.index);
         GameObject elevatorCell= createCell(elevatorManager,content2);
        if (elevatorCell.GetComponent<OverviewCellView>() != null)
        {
            elevatorCell.GetComponent<OverviewCellView>().elevatorItem = elevatorItem;
        }
        else
        {
            elevatorCell.GetComponent<OverviewCellUnassignedView>().elevatorItem = elevatorItem;
        }
        List<ShaftItem> shaftItemList = new List<ShaftItem>();
         ZGameDataMgr._shaftDataMgr.GetShaftDataList(mainView.area,ref shaftItemList);
        // Adds one row under content3 per shaft, in the order the data manager returns them.
        foreach (ShaftItem shaftItem in shaftItemList)
        {
            ManagerItem shaftManager = ZGameDataMgr._shaftDataMgr.GetManagerItem(mainView.area, shaftItem.index);
         GameObject shaftCell=   createCell(shaftManager, content3);
            if (shaftCell.GetComponent<OverviewCellView>() != null)
            {
                shaftCell.GetComponent<OverviewCellView>().shaftItem = shaftItem;
            }
            else
            {
                shaftCell.GetComponent<OverviewCellUnassignedView>().shaftItem = shaftItem;
            }
        }
       
        int shaftCount = ZGameDataMgr._shaftDataMgr.GetShaftCount( mainView.area);
       
        // Height is a 150 base plus 200 per row, where the 2 stands for the warehouse and elevator
        // rows. For example, 3 shafts give 150 + (3 + 2) * 200 = 1150.
        scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x,150+(shaftCount+2) *200); 
    }

    /// <summary>
    /// A non-null manager gives an overviewCell with its managerInfo set. A null manager gives an
    /// overviewCell2 with no manager data. In both cases the cell is centered in its parent and
    /// added to cells for cleanup.
    /// </summary>
    private GameObject createCell( ManagerItem managerItem,Transform parent)
    {
        if (managerItem != null)
        {
            GameObject cell = Instantiate(overviewCell);
            cell.transform.SetParent(parent,false);
            cell.transform.localScale = Vector3.one;
            cell.transform.localPosition = Vector3.zero;
            cell.GetComponent<OverviewCellView>().managerInfo = managerItem;
            cells.Add(cell);
            return cell;
        }
        else
        {
            GameObject cell = Instantiate(overviewCell2);
            cell.transform.SetParent(parent, false);
            cell.transform.localScale = Vector3.one;
            cell.transform.localPosition = Vector3.zero;
            cells.Add(cell);
            return cell;
        }
       
                    
    }
    /// <summary>
    /// Deactivating triggers OnDisable, which destroys all rows.
    /// </summary>
    public void Close()
    {
        soundManager.SoundUIQuit();
        this.gameObject.SetActive(false);
    }

}
