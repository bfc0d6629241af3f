/*
 * Shows one hired manager in the overview list: the shaft, elevator or warehouse it serves, its
 * rank, portrait, buff and a live timer. Start wires everything only when managerInfo is set. It
 * subscribes to the manager's status handler, fills the static fields in InitView and applies the
 * current status. Status changes set the timer color and whether the buff button works, while
 * Update rewrites the countdown each frame in the running states.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;
using UnityEngine.Purchasing;

public class OverviewCellView : TalroDorHelper {
	public GameObject extractionPanel;

	public Text extraction;
	public Text info;
	public Text name;
	public Text title;
	public Text effect;
	public Image icon;
	public Image head;
	public Text duration;
	public Button bufBtn;

	public ManagerItem managerInfo;
	public ShaftItem shaftItem;
	public WarehouseItem warehouseItem;
	public ElevatorItem elevatorItem;

	void Start () {
		if (managerInfo != null) {
			AddEvent();
			InitView();
			OnStatusChanged(EManagerStatus.Idle);
		}
	}

	/// <summary>
	/// Subscribed once in Start and removed in OnDestroy, so a cell that is disabled and re-enabled
	/// keeps getting status changes.
	/// </summary>
	private void AddEvent() {
		if (managerInfo != null) {
			managerInfo.handler += OnStatusChanged;
		}
	}

	/// <summary>
	/// Paired with AddEvent so a destroyed cell stops receiving callbacks from its manager.
	/// </summary>
	private void RemoveEvent() {
		if (managerInfo != null) {
			managerInfo.handler -= OnStatusChanged;
		}
	}

	void OnDestroy() {
		RemoveEvent();
	}

	/// <summary>
	/// Only InEffect and Cooling tick here, both showing the remaining seconds; Idle keeps the
	/// full-duration text set in OnStatusChanged.
	/// </summary>
	void Update() {
		if (managerInfo != null) {
			if (managerInfo._status == EManagerStatus.InEffect) {
				duration.text = string.Format(ConfigFileMgr.GetContentByKey("EffectDuration"), CSharpUtils.SecondToHMS(managerInfo._timeLeftSec));
			} else if (managerInfo._status == EManagerStatus.Cooling) {
				duration.text = string.Format(ConfigFileMgr.GetContentByKey("ReadyIn"), CSharpUtils.SecondToHMS(managerInfo._timeLeftSec));
			}
		}
	}

	/// <summary>
	/// The argument is ignored and the stored status decides. Idle shows the whole effect time in
	/// white with the button on, a running buff is yellow and cooling is red, with the button off
	/// in both.
	/// </summary>
	private void OnStatusChanged(EManagerStatus status = EManagerStatus.Idle) {
		if (managerInfo._status == EManagerStatus.Idle) {
			duration.text = string.Format(ConfigFileMgr.GetContentByKey("EffectDuration"), CSharpUtils.SecondToHMS(managerInfo._effectTimeSec));
			duration.color = new Color(1, 1, 1, 1);
			bufBtn.interactable = true;
		} else if (managerInfo._status == EManagerStatus.InEffect) {
			duration.color = new Color(1, 1, 0, 1);
			bufBtn.interactable = false;
		} else if (managerInfo._status == EManagerStatus.Cooling) {
			duration.color = new Color(1, 0, 0, 1);
			bufBtn.interactable = false;
		}
	}

	public void InitView() {
		
		// Only shafts show extraction per second, and the matching item field for the type must be
		// set. The shaft number wraps from 1 to 30 as in the unassigned cell, so index 100030
		// shows as 1.
		if (managerInfo._type == EManagerType.Shaft) {
			extractionPanel.SetActive(true);
			extraction.text = LShaftManager.GetExtraction(shaftItem).ToString() + "/s";
			int convertIndex = (shaftItem.index + 1) % 100000 % 30;
			if (convertIndex == 0) {
				convertIndex = 30;
			}
			info.text = string.Format(ConfigFileMgr.GetContentByKey("ShaftLevel"), convertIndex, shaftItem.level);
		} else if (managerInfo._type == EManagerType.Elevator) {
			extractionPanel.SetActive(false);
			info.text = string.Format(ConfigFileMgr.GetContentByKey("ElevatorLevel"), elevatorItem.level);
		} else if (managerInfo._type == EManagerType.Warehouse) {
			extractionPanel.SetActive(false);
			info.text = string.Format(ConfigFileMgr.GetContentByKey("WarehouseLevel"), warehouseItem.level);
		}

		name.text = managerInfo._name;

		// A title outside the three ranks leaves the key as "Icon/icon_manager_" plus gender and
		// the title text empty.
		string spriteKey = "Icon/icon_manager_";
		string titleStr = "";
		if (managerInfo._title == EManagerTitle.JuniorTitle) {
			spriteKey = spriteKey + "junior";
			titleStr = ConfigFileMgr.GetContentByKey("Junior");
		} else if (managerInfo._title == EManagerTitle.MediumTitle) {
			spriteKey = spriteKey + "medium";
			titleStr = ConfigFileMgr.GetContentByKey("Medium");
		} else if (managerInfo._title == EManagerTitle.SeniorTitle) {
			spriteKey = spriteKey + "senior";
			titleStr = ConfigFileMgr.GetContentByKey("Senior");
		}

		title.text = titleStr;

		if (managerInfo._gender == EManagerGender.Female) {
			spriteKey = spriteKey + "_female";
		} else {
			spriteKey = spriteKey + "_male";
		}

		// Key is built as title then gender, e.g. "Icon/icon_manager_senior_female"; a missing
		// texture makes headTexture null and Sprite.Create throws.
		Texture2D headTexture = Resources.Load(spriteKey) as Texture2D;
		head.sprite = Sprite.Create(headTexture, new Rect(0, 0, headTexture.width, headTexture.height), new Vector2(0.5f, 0.5f));

		// Each buff kind picks its description key and icon name. For upgrade cost the value is a
		// multiplier shown as a percent cut, so 0.75 reads as -25. An unknown kind leaves
		// effectSpriteKey empty.
		string effectSpriteKey = "";
		if (managerInfo._bufKind == EManagerBufKind.LoadingSpeed) {
			effect.text = managerInfo._bufValue + ConfigFileMgr.GetContentByKey("EffectDes1");
			effectSpriteKey = "icon_loadingSpeed";
		} else if (managerInfo._bufKind == EManagerBufKind.MiningSpeed) {
			effect.text = managerInfo._bufValue + ConfigFileMgr.GetContentByKey("EffectDes2");
			effectSpriteKey = "icon_miningSpeed";
		} else if (managerInfo._bufKind == EManagerBufKind.MovementSpeed) {
			effect.text = managerInfo._bufValue + ConfigFileMgr.GetContentByKey("EffectDes3");
			effectSpriteKey = "icon_movementSpeed";
		} else if (managerInfo._bufKind == EManagerBufKind.UpgradeCost) {
			effect.text = "-" + (1 - managerInfo._bufValue) * 100 + ConfigFileMgr.GetContentByKey("EffectDes4");
			effectSpriteKey = "icon_upgradeCost";
		}

		Texture2D iconTexture = Resources.Load("Icon/" + effectSpriteKey) as Texture2D;
		icon.sprite = Sprite.Create(iconTexture, new Rect(0, 0, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
	}

	/// <summary>
	/// In a Chinese system language the buff starts at once; otherwise the use-buff view is opened
	/// with this manager.
	/// </summary>
	public void BuffClick() {
		soundManager.SoundUIClick();
		if (ConfigFileMgr.GetSysLanguage() == "Chinese") {
			if (managerInfo != null) {
				managerInfo.Effective();
			}
		} else {
			viewManager.OpenUseBuffView(managerInfo);
		}
	}

}
