/*
 * Runs the upgrade panel for a warehouse, an elevator or a mine shaft. On enable it loads the
 * target's data and manager, creates one UpgradeCellView row for each property of that type and
 * shows the preview for one level. A four-step scrollbar picks how many levels to buy: 1, 10, 50
 * or the count that GetMaxLevel returns; RefreshView clamps that count to the type's level cap,
 * works out the discounted cost, fills the boost progress bars and enables the button only when
 * the purchase is allowed and the coins cover it. Update follows the manager's upgrade-cost buff
 * and reprices when the buff starts or ends. UpgradeClick buys, charges coins and refreshes at the
 * same step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeView : TalroDorHelper
{
	/// <summary>
	/// Property list of the current type; it fixes the number and order of the rows.
	/// </summary>
	private List<PropertyType> pros = new List<PropertyType>();
	private List<GameObject> cells = new List<GameObject>();
	/// <summary>
	/// Level counts for scrollbar steps 0 to 2; step 3 is computed.
	/// </summary>
	private int[] levels = new int[]
	{
		1,
		10,
		50
	};
	public EManagerType managerType;
	public int shaftIndex;
	public Scrollbar scrollbar;
	public Text titleText;
	public Text leveUpText;
	public Text needValue;
	public GameObject upgradeCellPrefab;
	public GameObject content;
	public Button btnUpgrade;
	public Image proBar1;
	public Image proBar2;
	public Text boostText;
	public Image head;
	/// <summary>
	/// Last scrollbar step handled; -1 forces the next OnValueChanged to refresh.
	/// </summary>
	private int index;
	private BigNumber cost = new BigNumber();
	private int boostLevel1 = 1;
	private int boostLevel2 = 1;
	private WarehouseItem warehouseInfo;
	private int curLevel = 1;
	private ElevatorItem elevatorInfo;
	private ShaftItem shaftInfo;
	/// <summary>
	/// Level count of the last preview, used by UpgradeClick so the purchase matches what was
	/// shown.
	/// </summary>
	private int addLevel;
	/// <summary>
	/// Cost multiplier from an active upgrade-cost buff; 1 means full price.
	/// </summary>
	private float discount = 1f;
	private ManagerItem manager;
	private EManagerStatus curStatus;
	/// <summary>
	/// Level cap: 2400 for the warehouse and the elevator, 800 for a shaft.
	/// </summary>
	private int maxLevel;
	/// <summary>
	/// Kept so the previous sprite can be destroyed when a new one is made.
	/// </summary>
	private Sprite headSprite;

	private void Start()
	{
	}

	private void OnEnable()
	{
		this.discount = 1f;
		this.curStatus = EManagerStatus.Idle;
		this.InitData();
		this.InitView();
		this.RefreshView(1);
	}

	private void OnDisable()
	{
		// Rows are rebuilt on every enable, so all of them are destroyed here to keep them from
		// piling up.
		using (List<GameObject>.Enumerator enumerator = this.cells.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject cell = enumerator.Current;
				UnityEngine.Object.Destroy(cell);
			}
		}
		this.cells.Clear();
	}

	private void Update()
	{
		// Only a manager with an upgrade-cost buff affects this panel. A status change recomputes
		// the cost for the scrollbar's step.
		if (this.manager != null && this.manager._bufKind == EManagerBufKind.UpgradeCost)
		{
			if (this.manager._status == EManagerStatus.InEffect)
			{
				// The buff value multiplies the cost directly: 0.8 makes an upgrade cost 80
				// percent.
				this.discount = this.manager._bufValue;
			}
			else
			{
				this.discount = 1f;
			}
			if (this.curStatus != this.manager._status)
			{
				this.curStatus = this.manager._status;
				// Resetting the step makes OnValueChanged refresh even though the scrollbar has
				// not moved.
				this.index = -1;
				this.OnValueChanged();
			}
		}
	}

	public void OnValueChanged()
	{
		// Maps the scrollbar to a step: with 4 steps a value of 1 gives 3 and a value of 0 gives
		// 0. Only a step that differs from the last handled one causes a refresh.
		int step = (int)(this.scrollbar.value * (this.scrollbar.numberOfSteps - 1));
		if (step != this.index)
		{
			this.index = step;
			if (this.index == 3)
			{
				int level = 1;
				if (this.managerType == EManagerType.Warehouse)
				{
					// The last step asks each type's GetMaxLevel at the current discount.
					level = LWarehouseManager.GetMaxLevel(this.warehouseInfo, this.discount);
				}
				else if (this.managerType == EManagerType.Elevator)
				{
					level = LElevatorManager.GetMaxLevel(this.elevatorInfo, this.discount);
				}
				else if (this.managerType == EManagerType.Shaft)
				{
					level = LShaftManager.GetMaxLevel(this.shaftInfo, this.discount);
				}
				this.RefreshView(level);
			}
			else if (this.index < 3)
			{
				this.RefreshView(this.levels[this.index]);
			}
		}
	}

	private void InitData()
	{
		if (this.managerType == EManagerType.Warehouse)
		{
			this.pros = LWarehouseManager._prolist;
			this.warehouseInfo = ZGameDataMgr._warehouseDataMgr.GetWarehouseByID(this.mainView.area);
			// The manager is looked up with shaftIndex for every type, the warehouse and the
			// elevator too.
			this.manager = ZGameDataMgr._warehouseDataMgr.GetManagerItem(this.mainView.area, this.shaftIndex);
			this.maxLevel = 2400;
			return;
		}
		if (this.managerType == EManagerType.Elevator)
		{
			this.pros = LElevatorManager._prolist;
			this.elevatorInfo = ZGameDataMgr._elevatorDataMgr.GetElevatorByID(this.mainView.area);
			this.manager = ZGameDataMgr._elevatorDataMgr.GetManagerItem(this.mainView.area, this.shaftIndex);
			this.maxLevel = 2400;
			return;
		}
		if (this.managerType == EManagerType.Shaft)
		{
			this.pros = LShaftManager._prolist;
			this.shaftInfo = ZGameDataMgr._shaftDataMgr.GetShaftItemByIDAndIndex(this.mainView.area, this.shaftIndex);
			this.manager = ZGameDataMgr._shaftDataMgr.GetManagerItem(this.mainView.area, this.shaftIndex);
			this.maxLevel = 800;
		}
	}

	private void InitView()
	{
		this.scrollbar.value = 0f;
		this.InitCells();
	}

	private void InitCells()
	{
		for (int i = 0; i < this.pros.Count; i++)
		{
			GameObject cell = UnityEngine.Object.Instantiate<GameObject>(this.upgradeCellPrefab);
			// The row fields are set in the same frame as Instantiate, before the row's Start runs
			// InitView, so it sees the right type and property.
			cell.transform.parent = this.content.transform;
			cell.transform.localScale = Vector3.one;
			cell.GetComponent<UpgradeCellView>().index = i;
			cell.GetComponent<UpgradeCellView>().shaftIndex = this.shaftIndex;
			cell.GetComponent<UpgradeCellView>().managerType = this.managerType;
			cell.GetComponent<UpgradeCellView>().pro = this.pros[i];
			this.cells.Add(cell);
		}
	}

	private void RefreshView(int level = 1)
	{
		bool hasNextBoost = true;
		string path = "Icon/icon_manager_Junior_male";
		if (this.managerType == EManagerType.Warehouse)
		{
			this.curLevel = this.warehouseInfo.level;
			// Clamps the preview to the cap: at level 2395 with a cap of 2400, 10 levels become 5,
			// and at the cap level becomes 0.
			if (this.curLevel + level > this.maxLevel)
			{
				level = this.maxLevel - this.curLevel;
			}
			this.titleText.text = string.Format(ConfigFileMgr.GetContentByKey("WarehouseLevel", null), this.warehouseInfo.level);
			// Cost to reach the target level, multiplied by the discount further down.
			this.cost = LWarehouseManager.GetTotalUpdateCost(this.warehouseInfo, this.curLevel + level);
			hasNextBoost = LWarehouseManager.GetBoost(this.warehouseInfo, out this.boostLevel1, out this.boostLevel2);
			path = "Icon/icon_manager_Senior_male";
		}
		else if (this.managerType == EManagerType.Elevator)
		{
			this.curLevel = this.elevatorInfo.level;
			if (this.curLevel + level > this.maxLevel)
			{
				level = this.maxLevel - this.curLevel;
			}
			this.titleText.text = string.Format(ConfigFileMgr.GetContentByKey("ElevatorLevel", null), this.elevatorInfo.level);
			this.cost = LElevatorManager.GetTotalUpdateCost(this.elevatorInfo, this.curLevel + level);
			hasNextBoost = LElevatorManager.GetBoost(this.elevatorInfo, out this.boostLevel1, out this.boostLevel2);
			path = "Icon/icon_manager_Junior_male";
		}
		else if (this.managerType == EManagerType.Shaft)
		{
			this.curLevel = this.shaftInfo.level;
			if (this.curLevel + level > this.maxLevel)
			{
				level = this.maxLevel - this.curLevel;
			}
			// Number of the shaft as shown in the title, kept from 1 to 30: index 29 gives 30 % 30
			// = 0, which becomes 30, and index 30 gives 1.
			int shaftNumber = (this.shaftInfo.index + 1) % 100000 % 30;
			if (shaftNumber == 0)
			{
				shaftNumber = 30;
			}
			this.titleText.text = string.Format(ConfigFileMgr.GetContentByKey("ShaftLevel", null), shaftNumber, this.shaftInfo.level);
			this.cost = LShaftManager.GetTotalUpdateCost(this.shaftInfo, this.curLevel + level);
			hasNextBoost = LShaftManager.GetBoost(this.shaftInfo, out this.boostLevel1, out this.boostLevel2);
			path = "Icon/icon_manager_Medium_male";
		}
		Texture2D texture2D = Resources.Load(path) as Texture2D;
		if (this.headSprite != null)
		{
			// Each refresh creates a new sprite, so the previous one is destroyed first.
			UnityEngine.Object.Destroy(this.headSprite);
		}
		this.headSprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
		this.head.sprite = this.headSprite;
		this.cost = this.cost.Multiply(this.discount);
		this.addLevel = level;
		this.leveUpText.text = string.Format(ConfigFileMgr.GetContentByKey("LevelUpX", null), level);
		foreach (GameObject cell in this.cells)
		{
			cell.GetComponent<UpgradeCellView>().RefreshView(level);
		}
		if (hasNextBoost)
		{
			// Bar 1 shows how far the current level is between the previous and next boost levels,
			// and bar 2 adds the previewed levels: with boosts at 10 and 25, level 13 and 10 more
			// levels, the bars read 3/15 = 0.2 and 13/15 ≈ 0.87.
			this.boostText.text = string.Format(ConfigFileMgr.GetContentByKey("NextBoost", null), this.boostLevel2);
			this.proBar1.fillAmount = (float)(this.curLevel - this.boostLevel1) / (float)(this.boostLevel2 - this.boostLevel1);
			this.proBar2.fillAmount = (float)(this.curLevel - this.boostLevel1 + level) / (float)(this.boostLevel2 - this.boostLevel1);
		}
		else
		{
			this.boostText.text = ConfigFileMgr.GetContentByKey("MaxLevel", null);
			this.proBar1.fillAmount = 1f;
			this.proBar2.fillAmount = 1f;
		}
		this.needValue.text = this.cost.ToString();
		// No purchase at the cap or with nothing to add; the cost text keeps its previous color
		// here.
		if (this.curLevel >= this.maxLevel || level == 0)
		{
			this.btnUpgrade.interactable = false;
			return;
		}
		// Coins are checked against the discounted cost, and the cost turns red when it is more
		// than the balance.
		if (this.cost.IsBiggerAndNotEquals(ZGameDataMgr._warehouseDataMgr.gameCoin))
		{
			this.btnUpgrade.interactable = false;
			this.needValue.color = new Color(1f, 0f, 0f, 1f);
			return;
		}
		this.btnUpgrade.interactable = true;
		this.needValue.color = new Color(1f, 1f, 1f, 1f);
	}

	public void UpgradeClick()
	{
		if (this.managerType == EManagerType.Warehouse)
		{
			ZGameDataMgr._warehouseDataMgr.Upgrade(this.mainView.area, this.addLevel);
			ZGameDataMgr._achievementMgr.CompleteAchievement(AchievementType.UPDATE_WAREHOUSE, this.addLevel);
		}
		else if (this.managerType == EManagerType.Elevator)
		{
			ZGameDataMgr._elevatorDataMgr.Upgrade(this.mainView.area, this.addLevel);
			ZGameDataMgr._achievementMgr.CompleteAchievement(AchievementType.UPDATE_ELEVATOR, this.addLevel);
		}
		else if (this.managerType == EManagerType.Shaft)
		{
			ZGameDataMgr._shaftDataMgr.Upgrade(this.mainView.area, this.shaftIndex, this.addLevel);
			ZGameDataMgr._achievementMgr.CompleteAchievement(AchievementType.UPDATE_MINERSHAFT, this.addLevel);
		}
		ZGameDataMgr._achievementMgr.CompleteAchievement(AchievementType.UPDATE_ALL, this.addLevel);
		// Coins are taken before the refresh below, so the affordability check uses the new
		// balance.
		ZGameDataMgr._warehouseDataMgr.MinusGameCoin(this.cost);
		if (this.index == 3)
		{
			int level = 1;
			if (this.managerType == EManagerType.Warehouse)
			{
				// After buying, the maximum is recomputed at the current discount, as in
				// OnValueChanged.
				level = LWarehouseManager.GetMaxLevel(this.warehouseInfo, this.discount);
			}
			else if (this.managerType == EManagerType.Elevator)
			{
				level = LElevatorManager.GetMaxLevel(this.elevatorInfo, this.discount);
			}
			else if (this.managerType == EManagerType.Shaft)
			{
				level = LShaftManager.GetMaxLevel(this.shaftInfo, this.discount);
			}
			this.RefreshView(level);
		}
		else if (this.index < 3)
		{
			this.RefreshView(this.levels[this.index]);
		}
		this.soundManager.SoundLevelUp();
		// The guide advances when a shaft reaches exactly level 10 through this panel.
		if (this.managerType == EManagerType.Shaft && this.shaftInfo.level == 10)
		{
			this.guideController.DoNextGuide();
		}
	}

	public void Close()
	{
		base.gameObject.SetActive(false);
		this.soundManager.SoundUIQuit();
		if (this.managerType == EManagerType.Shaft)
		{
			this.guideController.DoNextGuide();
		}
	}

	public void SelectIndex(float value)
	{
		// Unity's Scrollbar raises onValueChanged when its value changes, so the step a button
		// picks reaches OnValueChanged through that event when it is wired to it.
		this.scrollbar.value = value;
	}
}
