/*
 * One shop entry that sells skill points of a single type for gold or diamonds. Start sets button
 * states, the gold price, the owned point count and the static art. While enabled, button states
 * follow both currency events. Each purchase checks the balance again, deducts it, calls
 * BuySkillPoint with true for gold and false for diamonds, and refreshes the owned count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;
using UnityEngine.Purchasing;

public class SkillpointShopItemView : TalroDorHelper {
	public Text title;
	public Text goldCost;
	public Text diamondCost;
	public Button goldBtn;
	public Button diamondBtn;
	public Image skillpointIcon;
	public Image skillpointIcon2;
	public Text skillpointValue;
	public Text goldValue;
	public Image tenTimes;
	public SkillShopItem info;

	void Start () {
		RefreshBtnState();
		RefreshPrice();
		RefreshSkillpointValue();
		InitView();
	}

	private void InitView() {
		diamondCost.text = "" + info.diamondCost;
		// Any pointGet that is a multiple of ten, zero included, shows the ten-times badge;
		// nothing here hides it again.
		if (info.pointGet % 10 == 0) {
			tenTimes.gameObject.SetActive(true);
		}
		// The point type's integer value selects both art and title, e.g. type 2 loads
		// "Icon/icon_skillpoint_2" and key "LabSkillpoint2".
		Texture2D t = Resources.Load("Icon/icon_skillpoint_" + (int)info.pointType) as Texture2D;
		Sprite s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
		skillpointIcon.sprite = s;
		skillpointIcon2.sprite = s;

		title.text = ConfigFileMgr.GetContentByKey("LabSkillpoint" + (int)info.pointType);
	}

	void OnEnable() {
		ZGameDataMgr._warehouseDataMgr.ChangeMoneyNum += RefreshBtnState;
		ZGameDataMgr._warehouseDataMgr.ChangeNum += RefreshBtnState;
	}

	void OnDisable() {
		ZGameDataMgr._warehouseDataMgr.ChangeMoneyNum -= RefreshBtnState;
		ZGameDataMgr._warehouseDataMgr.ChangeNum -= RefreshBtnState;
	}

	private void RefreshPrice() {
		goldCost.text = ZGameDataMgr._researchMgr.GetGoldCost(info).ToString2();
	}

	private void RefreshBtnState() {
		goldValue.text = ZGameDataMgr._warehouseDataMgr.gameCoin.ToString2();
		if (ZGameDataMgr._warehouseDataMgr.gameCoin.IsBiggerThan(ZGameDataMgr._researchMgr.GetGoldCost(info)) == true) {
			goldBtn.interactable = true;
		} else {
			goldBtn.interactable = false;
		}

		if (ZGameDataMgr._warehouseDataMgr.gameMoney >= info.diamondCost) {
			diamondBtn.interactable = true;
		} else {
			diamondBtn.interactable = false;
		}
	}

	private void RefreshSkillpointValue() {
		skillpointValue.text = "" + ZGameDataMgr._researchMgr.GetSkillpointValue(info.pointType);
	}

	public void BuyByGold() {
		soundManager.SoundUIClick();
		if (ZGameDataMgr._warehouseDataMgr.gameCoin.IsBiggerThan(ZGameDataMgr._researchMgr.GetGoldCost(info)) == true) {
            // The gold price is read again after a gold purchase; diamond purchases leave the
            // shown gold price unchanged.
            ZGameDataMgr._warehouseDataMgr.MinusGameCoin(ZGameDataMgr._researchMgr.GetGoldCost(info));
			ZGameDataMgr._researchMgr.BuySkillPoint(info, true);
			RefreshPrice();
			RefreshSkillpointValue();
		}
	}

	public void BuyByDiamond() {
		soundManager.SoundUIClick();
		if (ZGameDataMgr._warehouseDataMgr.gameMoney >= info.diamondCost) {
			ZGameDataMgr._warehouseDataMgr.MinusGameMoney(info.diamondCost);
			ZGameDataMgr._researchMgr.BuySkillPoint(info, false);
			RefreshSkillpointValue();
		}
	}
}
