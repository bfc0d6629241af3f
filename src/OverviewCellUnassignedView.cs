/*
 * Fills one label with a localized level line for whichever item is set, checking the shaft first,
 * then the elevator, then the warehouse; with none set the label keeps its text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;
using UnityEngine.Purchasing;

public class OverviewCellUnassignedView : TalroDorHelper {
	public Text name;
	public ShaftItem shaftItem;
	public WarehouseItem warehouseItem;
	public ElevatorItem elevatorItem;

	void Start () {
		InitView();
	}

	public void InitView() {

		if (shaftItem != null) {
			// Wraps the shaft index to a number from 1 to 30, e.g. 100029 becomes 100030, then 30
			// % 30 = 0, which is shown as 30.
			int convertIndex = (shaftItem.index + 1) % 100000 % 30;
			if (convertIndex == 0) {
				convertIndex = 30;
			}
			name.text = string.Format(ConfigFileMgr.GetContentByKey("ShaftLevel"), convertIndex, shaftItem.level);
		} else if (elevatorItem != null) {
			name.text = string.Format(ConfigFileMgr.GetContentByKey("ElevatorLevel"), elevatorItem.level);
		} else {
			if (warehouseItem != null) {
				name.text = string.Format(ConfigFileMgr.GetContentByKey("WarehouseLevel"), warehouseItem.level);
			}
		}
	}
}
