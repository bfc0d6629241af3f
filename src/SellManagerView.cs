/*
 * Confirmation dialog for selling a hired manager. Each time it is enabled it fills in name, rank,
 * portrait, buff and duration, and works out the hire cost for the manager's type and count,
 * keeping it in cost. Selling removes the manager from its type's data store, refunds a share of
 * cost in coins, drops its cell from the manager list and hides the dialog. A plain sell refunds
 * half; a sell after a completed rewarded ad refunds all of it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;
using UnityEngine.Purchasing;

public class SellManagerView : TalroDorHelper {

	public ManagerItem manager;

	public Text name;
	public Text price;
	public Text title;
	public Image icon;
	public Text effectDuration;
	public Text effectInfo;
	public Image head;
	public GameObject managerCell;

	void OnEnable() {
		name.text = manager._name;
		// The portrait key is built as title then gender, as in the overview cell, so both views
		// load the same textures.
		string spriteKey = "Icon/icon_manager_";
		string titleStr = "";
		if (manager._title == EManagerTitle.JuniorTitle) {
			spriteKey = spriteKey + "junior";
			titleStr = ConfigFileMgr.GetContentByKey("Junior");
		} else if (manager._title == EManagerTitle.MediumTitle) {
			spriteKey = spriteKey + "medium";
			titleStr = ConfigFileMgr.GetContentByKey("Medium");
		} else if (manager._title == EManagerTitle.SeniorTitle) {
			spriteKey = spriteKey + "senior";
			titleStr = ConfigFileMgr.GetContentByKey("Senior");
		}

		title.text = titleStr;

		if (manager._gender == EManagerGender.Female) {
			spriteKey = spriteKey + "_female";
		} else {
			spriteKey = spriteKey + "_male";
		}

		Texture2D headTexture = Resources.Load(spriteKey) as Texture2D;
		head.sprite = Sprite.Create(headTexture, new Rect(0, 0, headTexture.width, headTexture.height), new Vector2(0.5f, 0.5f));

		effectDuration.text = string.Format(ConfigFileMgr.GetContentByKey("EffectDuration"), CSharpUtils.SecondToHMS(manager._effectTimeSec));

		string effectSpriteKey = "";
		if (manager._bufKind == EManagerBufKind.LoadingSpeed) {
			effectInfo.text = manager._bufValue + ConfigFileMgr.GetContentByKey("EffectDes1");
			effectSpriteKey = "icon_loadingSpeed";
		} else if (manager._bufKind == EManagerBufKind.MiningSpeed) {
			effectInfo.text = manager._bufValue + ConfigFileMgr.GetContentByKey("EffectDes2");
			effectSpriteKey = "icon_miningSpeed";
		} else if (manager._bufKind == EManagerBufKind.MovementSpeed) {
			effectInfo.text = manager._bufValue + ConfigFileMgr.GetContentByKey("EffectDes3");
			effectSpriteKey = "icon_movementSpeed";
		} else if (manager._bufKind == EManagerBufKind.UpgradeCost) {
			// Shows the multiplier as a cut, e.g. 0.5 reads as -50.
			effectInfo.text = "-" + (1 - manager._bufValue) * 100 + ConfigFileMgr.GetContentByKey("EffectDes4");
			effectSpriteKey = "icon_upgradeCost";
		}

		Texture2D iconTexture = Resources.Load("Icon/" + effectSpriteKey) as Texture2D;
		icon.sprite = Sprite.Create(iconTexture, new Rect(0, 0, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));

		// A type that matches none of these keeps cost from the previous opening.
		if (manager._type == EManagerType.Shaft) {
			cost = LShaftManager.GetHireManagerCost(manager._count);
		} else if (manager._type == EManagerType.Elevator) {
			cost = LElevatorManager.GetHireManagerCost(manager._count);
		} else if (manager._type == EManagerType.Warehouse) {
			cost = LWarehouseManager.GetHireManagerCost(manager._count);
		}

		price.text = cost.ToString();
	}

	public void Sell() {
		soundManager.SoundUIClick();
		SellSuccess();
	}

	/// <summary>
	/// Relies on cost set in OnEnable, so the dialog must have been enabled for this manager first.
	/// A discount of 0.5 halves the hire cost and 1.0 returns it in full.
	/// </summary>
	public void SellSuccess(float discount = 0.5f) {
		if (manager._type == EManagerType.Shaft) {
			ZGameDataMgr._shaftDataMgr.RemoveManager(mainView.area, manager);
		} else if (manager._type == EManagerType.Elevator) {
			ZGameDataMgr._elevatorDataMgr.RemoveManager(mainView.area, manager);
		} else if (manager._type == EManagerType.Warehouse) {
			ZGameDataMgr._warehouseDataMgr.RemoveManager(mainView.area, manager);
		}
		ZGameDataMgr._warehouseDataMgr.PlusGameCoin(cost.Multiply(discount));
		viewManager.RemoveFromManagerList(manager._type, managerCell);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The listener is registered before the ad is shown so the completion callback reaches this
	/// dialog; any finish state other than rewarded-completed sells nothing.
	/// </summary>
	public void SellWithAD() {
		soundManager.SoundUIClick();
		GalvelioAdManager.instance.SetAdsFinishedListener(OnRewardedAdCompleted);
		GalvelioAdManager.instance.ShowRewardedAd();
	}

	public void OnRewardedAdCompleted(AdFinishState state) {
		if (state == AdFinishState.ADState_RewardedAdCompleted) {
			SellSuccess(1.0f);
		}
	}

	public void Close() {
		soundManager.SoundUIQuit();
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shared by OnEnable, which sets it, and SellSuccess, which refunds from it.
	/// </summary>
	private BigNumber cost = new BigNumber();
}
