/*
 * Lock panel for the next shaft in the area. InitData reads the shaft count and, below 30, loads
 * the item for index 100000 plus that count, e.g. 3 shafts give 100003. The price and button
 * follow coin changes while the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;
using UnityEngine.Purchasing;

public class ShaftLockView : TalroDorHelper {
	public Button unlockBtn;
	public Text valueText;
	private ShaftItem item;
	private int count = 1;
	private int newIndex;

	void Start () {
		InitData();
		InitView();
	}

	void OnEnable() {
		ZGameDataMgr._warehouseDataMgr.ChangeNum += RefreshView;
	}

	void OnDisable() {
		ZGameDataMgr._warehouseDataMgr.ChangeNum -= RefreshView;
	}

	private void InitData() {
		count = ZGameDataMgr._shaftDataMgr.GetShaftCount(mainView.area);
		if (count < 30) {
			newIndex = 100000 + count;
			item = LShaftManager.GetShaftItem(newIndex);
		}
	}

	private void InitView() {
		if (item != null) {
			RefreshView();
		}
	}

	private void RefreshView() {
		valueText.text = item.unlockCost.ToString();
		if (ZGameDataMgr._warehouseDataMgr.gameCoin.IsBiggerThan(item.unlockCost) == true) {
			unlockBtn.interactable = true;
			valueText.color = new Color(1, 1, 1, 1);
		} else {
			unlockBtn.interactable = false;
			valueText.color = new Color(1, 0, 0, 1);
		}
	}

	/// <summary>
	/// On success it tracks the unlock as shaft count plus one, deducts the price, unlocks the
	/// shaft, lets the main view add it and saves. Afterwards it reloads the data for the following
	/// shaft.
	/// </summary>
	public void UnlockClick() {
		soundManager.SoundUnlockBlock();
		if (ZGameDataMgr._warehouseDataMgr.gameCoin.IsBiggerThan(item.unlockCost) == true) {
			AppsflyerMgr.TrackUnlock(mainView.area, count + 1);
            ZGameDataMgr._warehouseDataMgr.MinusGameCoin(item.unlockCost);
			ZGameDataMgr._shaftDataMgr.UnlockShaftByIndex(mainView.area, newIndex);
			mainView.UnlockNewShaft();
			ZGameDataMgr.SaveData();
		}
		InitData();
		RefreshView();
	}

	private void RatingSuccess(StoreReview.UserAction action) {
		Debug.Log("RatingSuccess  " + action);
	}

}
