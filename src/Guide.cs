/*
 * A tutorial pointer. Each step method picks one UI object as tempGO, moves the target marker over
 * it and turns on its Canvas overrideSorting so it sorts by its own order. SetTempSort turns that
 * override off again on the current object, and steps call it before switching tempGO. Every
 * object pointed at needs a Canvas component.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Guide : TalroDorHelper
{
    public Camera uiCam;
    public GameObject target;
    public GameObject upgradeCloseBtn;
    public GameObject upgradeBtn;
    public GameObject hireBtn;
    public GameObject managersCloseBtn;
    public GameObject elevatorManager;
    public GameObject warehouseManager;

    GameObject tempGO;
    // Use this for initialization
    void Start()
    {

    }

    void ResetGuidePos(float yOffset = 0f, float xOffset = 0f)
    {
        if (tempGO != null)
        {
            Vector2 pos = uiCam.WorldToScreenPoint(tempGO.transform.position);
            // Converts screen pixels into the parent's units before adding the offset. For
            // example, parent width 720 on a 1440-pixel-wide screen turns x 800 into 400.
            pos.x = base.transform.parent.GetComponent<RectTransform>().rect.width / Screen.width * pos.x + xOffset;
            pos.y = base.transform.parent.GetComponent<RectTransform>().rect.height / Screen.height * pos.y + yOffset;
            target.transform.GetComponent<RectTransform>().anchoredPosition = pos;
            tempGO.gameObject.GetComponent<Canvas>().overrideSorting = true;
        }
    }

    void SetTempSort()
    {
        if (tempGO != null)
        {
            // This must run before tempGO is reassigned, or the previous object keeps its own
            // sorting.
            tempGO.GetComponent<Canvas>().overrideSorting = false;
        }
    }

    //========================================================================

    public void DoMinerWork()
    {
        GameObject first = mainView.GetFirstShaft();

        if (first != null)
        {
            tempGO = first.GetComponent<ShaftItemView>().minerParent.gameObject;
            // The offsets add 40 to x and 50 to y of the miner's converted point.
            ResetGuidePos(50, 40);
        }
    }

    public void MinerWorkComplete()
    {
        SetTempSort();
    }

    public void DoOpenUpgrade()
    {
        GameObject first = mainView.GetFirstShaft();

        if (first != null)
        {
            tempGO = first.GetComponent<ShaftItemView>().upgradeBtn;
            ResetGuidePos(0, 0);
        }
    }

    public void DoUpgrade()
    {
        SetTempSort();
        tempGO = upgradeBtn;
        ResetGuidePos(0, 0);
    }

    public void DoCloseUpgrade()
    {
        SetTempSort();
        tempGO = upgradeCloseBtn;
        ResetGuidePos(0, 0);
    }

    public void UpgradeComplete()
    {
        SetTempSort();
    }

    public void DoOpenShaftManagers()
    {
        GameObject first = mainView.GetFirstShaft();

        if (first != null)
        {
            tempGO = first.GetComponent<ShaftItemView>().managerBtn;
            ResetGuidePos(50, 0);
            // Order 11 lifts the manager button for the manager steps; DoHireManager sets it back
            // to 2 before moving on.
            tempGO.GetComponent<Canvas>().sortingOrder = 11;
        }
    }

    public void DoOpenElevatoManagers()
    {
        tempGO = elevatorManager;
        ResetGuidePos(50, 0);
        tempGO.GetComponent<Canvas>().sortingOrder = 11;
    }

    public void DoOpenWarehouseManagers()
    {
        tempGO = warehouseManager;
        ResetGuidePos(50, 0);
        tempGO.GetComponent<Canvas>().sortingOrder = 11;
    }

    public void DoHireManager()
    {
        if (tempGO != null)
        {
            tempGO.GetComponent<Canvas>().sortingOrder = 2;
        }

        tempGO = hireBtn;
        ResetGuidePos(0, 0);
    }

    public void DoAssignManager()
    {
        SetTempSort();
        StartCoroutine(MarkAssignBtn());
    }

    IEnumerator MarkAssignBtn()
    {
        // Waits one frame before asking viewManager for a manager cell. If none comes back, tempGO
        // and the marker stay as they were.
        yield return null;
        GameObject cell = viewManager.GetManagerCell();
        if (cell != null)
        {
            tempGO = cell.GetComponent<ManagerCellView>().assignBtn;
            ResetGuidePos(0, 0);
        }
    }

    public void DoCloseManagers()
    {
        SetTempSort();
        tempGO = managersCloseBtn;
        ResetGuidePos(0, 0);
    }

    public void ManagersComplete()
    {
        SetTempSort();
    }
}
