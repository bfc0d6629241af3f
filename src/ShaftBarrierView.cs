/*
 * Shows the barrier that blocks the next shaft, with its coin price, unlock timer and an unlock
 * button. Start takes the current barrier from the barrier manager and subscribes to its status
 * changes. From then on OnEnable and OnDisable pair the barrier and coin-count subscriptions.
 * RefreshView runs on coin and barrier state changes and sets visibility and button state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;
using UnityEngine.Purchasing;

public class ShaftBarrierView : TalroDorHelper {
	public Button barrierBtn;
	public Text valueTxt;
	public Text timeTxt;
	private BarrierItem barrierInfo;

	void OnEnable() {
		ZGameDataMgr._warehouseDataMgr.ChangeNum += RefreshView;
		if (barrierInfo != null) {
			barrierInfo.handler += new BarrierStatusHandler(ChangeState);
		}
	}

	void OnDisable() {
		ZGameDataMgr._warehouseDataMgr.ChangeNum -= RefreshView;
		if (barrierInfo != null) {
			barrierInfo.handler -= new BarrierStatusHandler(ChangeState);
		}
	}

	// Use this for initialization
	void Start () {
		barrierInfo = ZGameDataMgr._barrierMgr.curBarrier;
		// On the first enable OnEnable runs before barrierInfo is set, so the first barrier
		// subscription happens here.
		barrierInfo.handler += new BarrierStatusHandler(ChangeState);
		RefreshView();
	}
	
	// Update is called once per frame
	void Update () {
		if (barrierInfo != null && barrierInfo.state == BarrierStatus.Unlocking) {
			timeTxt.text = CSharpUtils.SecondToHMS(barrierInfo.timeSecond);
		}
	}

	public void RefreshView() {
		valueTxt.text = barrierInfo.barrierCost.ToString();
		timeTxt.text = CSharpUtils.SecondToHMS(barrierInfo.timeSecond);
		// Visible only right after the last unlocked shaft until it is finished, e.g. barrier
		// index 6 with 5 shafts. Hiding itself runs OnDisable, which drops both subscriptions.
		if (ZGameDataMgr._shaftDataMgr.GetShaftCount(mainView.area) == barrierInfo.index-1 && barrierInfo.state != BarrierStatus.Finish) {
			gameObject.SetActive(true);
		} else {
			gameObject.SetActive(false);
		}

		// The button needs enough coins and the Locked state; the price turns red only for
		// a coin shortfall.
		if (ZGameDataMgr._warehouseDataMgr.gameCoin.IsBiggerThan(barrierInfo.barrierCost) == true) {
			if (barrierInfo.state == BarrierStatus.Locked) {
				barrierBtn.interactable = true;
			} else {
				barrierBtn.interactable = false;
			}
			valueTxt.color = new Color(1, 1, 1, 1);
		} else {
			barrierBtn.interactable = false;
			valueTxt.color = new Color(1, 0, 0, 1);
		}
	}

	private void ChangeState(BarrierStatus state) {
		RefreshView();
	}

	public void BarrierClick() {
		// Repeats the button's checks, records the achievement and takes the coins, then moves the
		// barrier to Unlocking, the state in which Update shows the countdown.
		if (ZGameDataMgr._warehouseDataMgr.gameCoin.IsBiggerThan(barrierInfo.barrierCost) == true && barrierInfo.state == BarrierStatus.Locked) {
			ZGameDataMgr._achievementMgr.CompleteAchievement(AchievementType.UNLOCK_BLOCK, 1);
            ZGameDataMgr._warehouseDataMgr.MinusGameCoin(barrierInfo.barrierCost);
			barrierInfo.ChangeState(BarrierStatus.Unlocking);
		}
	}
}
