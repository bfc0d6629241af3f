/*
 * Drives one mine shaft on screen: its miners, stored coins, level, floor number, upgrade arrow
 * and manager. Start builds the miners for the current level and gives the manager view its shaft
 * identity. It then subscribes to the shaft's coin and level events and the warehouse coin event,
 * and refreshes. Miners are only added as levels raise the count. While an upgrade-cost manager
 * buff is in effect it lowers the price the arrow compares against.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;
using UnityEngine.Purchasing;

public class ShaftItemView : TalroDorHelper {

	public ShaftItem shaftData;
	public GameObject box;
	public GameObject minerPrefab;
	public Transform minerParent;
	public Text coinValueText;
	public GameObject manager;
	public Text lvText;
	public Image tip;
	/// <summary>
	/// Zero-based floor position; the floor label shows it plus one.
	/// </summary>
	public int shaftIndex;
	public Image arrow;
	public GameObject upgradeBtn;
	public GameObject managerBtn;
	public GameObject effect;
	public Text floor;

	private List<GameObject> miners = new List<GameObject>();
	private ManagerItem managerInfo;
	/// <summary>
	/// Number of miners created so far, so InitMiners resumes from it.
	/// </summary>
	private int index;
	private float discount = 1f;
	private EManagerStatus curStatus;

	/// <summary>
	/// Horizontal offsets keyed by miner number 1 to 6, so only six miners have a position.
	/// </summary>
	Dictionary<int, float> minerOffsets = new Dictionary<int, float>() {
		{1, 10.0f},
		{2, 17.5f},
		{3, 2.5f},
		{4, 25.0f},
		{5, -5.0f},
		{6, 10.0f}
	};

	void Start () {

		InitView();
		manager.GetComponent<ManagerView>().index = shaftData.index;
		manager.GetComponent<ManagerView>().shaftIndex = shaftIndex;
		manager.GetComponent<ManagerView>().type = EManagerType.Shaft;
		shaftData.ChangeNum += RefreshValueText;
		shaftData.ChangeLevel += RefresView;
		ZGameDataMgr._warehouseDataMgr.ChangeNum += RefreshArrow;
		floor.text = (shaftIndex + 1) + "";
		RefreshManager();
		RefresView();
		RefreshArrow();
	}

	// Start subscribes once, so the handlers stay while the view is disabled and go with it.
	void OnDestroy() {
		shaftData.ChangeNum -= RefreshValueText;
		shaftData.ChangeLevel -= RefresView;
		ZGameDataMgr._warehouseDataMgr.ChangeNum -= RefreshArrow;
	}

	public void TakeOut() {
		// Tilts the box only when collect is bigger than a default BigNumber; DOKill stops a
		// running tilt so the two tweens never overlap.
		if (shaftData.collect.IsBiggerAndNotEquals(new BigNumber())) {
			box.transform.DOKill();
			box.transform.DOLocalRotate(new Vector3(0, 0, 45), 0.1f);
		}
	}

	public void TakeOutFinish() {
		box.transform.DOKill();
		box.transform.DOLocalRotate(Vector3.zero, 0.1f);
	}

	private void InitView() {
		InitMiners();
		coinValueText.text = shaftData.collect.ToString();
	}

	private void InitMiners() {
		int minerCount = LShaftManager.GetMiners(shaftData);
		while (index < minerCount) {
			CreateMiner();
			index++;
		}
	}

	private void CreateMiner() {
		GameObject go = Instantiate(minerPrefab);
		go.transform.SetParent(minerParent, false);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = new Vector3(minerOffsets[index+1], 0, 0);
		// Making it the first sibling draws each new miner behind the earlier ones.
		go.transform.SetAsFirstSibling();
		go.GetComponent<MinerView>().shaft = shaftData;
		go.GetComponent<MinerView>().index = index;
		// Only the first miner is linked to the manager object.
		if (index == 0) {
			go.GetComponent<MinerView>().manager = manager;
		}
		// A miner added while the first one is working is handed to WaitMiner with that first
		// miner.
		if (miners.Count > 0 && miners[0].GetComponent<MinerView>().working) {
			go.GetComponent<MinerView>().WaitMiner(miners[0]);
		}

		miners.Add(go);
	}

	public void RefreshValueText() {
		coinValueText.text = shaftData.collect.ToString();
	}

	public void RefresView() {
		lvText.text = "" + shaftData.level;
		InitMiners();
	}

	private void RefreshArrow() {
		BigNumber cost = LShaftManager.GetTotalUpdateCost(shaftData, shaftData.level + 1);
		// The arrow shows below level 800 when coins cover the next level's cost times discount,
		// e.g. a cost of 1000 at discount 0.8 is compared as 800.
		if (shaftData.level < 800 && ZGameDataMgr._warehouseDataMgr.gameCoin.IsBiggerThan(cost.Multiply(discount))) {
			arrow.gameObject.SetActive(true);
		} else {
			arrow.gameObject.SetActive(false);
		}
	}

	// manager
	public void RefreshManager() {
		managerInfo = ZGameDataMgr._shaftDataMgr.GetManagerItem(mainView.area, shaftData.index);
		manager.GetComponent<ManagerView>().RefreshManager();
		foreach (var miner in miners) {
			miner.GetComponent<MinerView>().RefreshManager();
		}
		// Reset here; Update sets it again on the next frame if the new manager's upgrade-cost
		// buff is running.
		discount = 1;
		RefreshArrow();
	}

	public void ShowEffect() {
		ParticleSystem[] particles = effect.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem particle in particles) {
			particle.Play();
		}
	}

	public void Click() {
		soundManager.SoundMinerClick();
		// Tapping moves the miners only when no manager is assigned; the tutorial advances while
		// player_guide is false.
		if (managerInfo == null) {
			foreach (var miner in miners) {
				miner.GetComponent<MinerView>().MoveToWork(true);
			}
			if (UserDefault.getInstance().getBoolForKey("player_guide", false) == false) {
				guideController.DoNextGuide();
			}
		}
	}

	public void UpgradeClick() {
		soundManager.SoundUIClick();

		viewManager.OpenUpgradeView(EManagerType.Shaft, shaftData.index);

		if (UserDefault.getInstance().getBoolForKey("player_guide", false) == false) {
			guideController.DoNextGuide();
		}
	}

	void Update() {
		if (managerInfo != null && managerInfo._bufKind == EManagerBufKind.UpgradeCost) {
			if (managerInfo._status == EManagerStatus.InEffect) {
				discount = managerInfo._bufValue;
			} else {
				discount = 1f;
			}
			// curStatus makes the arrow refresh only when the status changes, not every frame.
			if (curStatus != managerInfo._status) {
				curStatus = managerInfo._status;
				RefreshArrow();
			}
		}
	}
}
