/*
 * Shows one row of an upgrade panel: the icon, the localized name and the current and next values
 * of a single property of a warehouse, an elevator or a mine shaft. managerType and pro pick the
 * row's content, and the creating panel sets them together with index and shaftIndex before Start.
 * InitView runs once at Start to set the icon, the name and the row color. RefreshView is called
 * by the panel each time the selected level step changes, and it writes the value now and the gain
 * after that many more levels. Combinations of type and property that match no branch keep the
 * default icon and leave the texts as they are.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeCellView : TalroDorHelper
{
	public EManagerType managerType;
	public PropertyType pro;
	/// <summary>
	/// Row position within the panel; its parity picks the row color.
	/// </summary>
	public int index;
	/// <summary>
	/// Which shaft of the area a Shaft row reads; the other types ignore it.
	/// </summary>
	public int shaftIndex;
	public Text name;
	public Text curText;
	public Text nextText;
	public Image icon;
	/// <summary>
	/// Background colors for odd and even rows, applied to this object's Image.
	/// </summary>
	public Color oddColor;
	public Color evenColor;
	public Image coinImg;
	/// <summary>
	/// Data items fetched again on each RefreshView, so the values follow any level change.
	/// </summary>
	private WarehouseItem warehouseInfo;
	private ElevatorItem elevatorInfo;
	private ShaftItem shaftInfo;

	private void Start()
	{
		this.InitView();
	}

	private void Update()
	{
	}

	private void InitView()
	{
		// Default icon, kept when no branch below matches.
		string iconPath = "Icon/icon_transporters";
		if (this.managerType == EManagerType.Warehouse)
		{
			if (this.pro == PropertyType.Transporters)
			{
				iconPath = "Icon/icon_transporters";
				this.name.text = ConfigFileMgr.GetContentByKey("UpgradePro1", null);
			}
			else if (this.pro == PropertyType.LoadingSpeed)
			{
				iconPath = "Icon/icon_loading_ware";
				this.name.text = ConfigFileMgr.GetContentByKey("UpgradePro2", null);
			}
			else if (this.pro == PropertyType.LoadperTransporter)
			{
				iconPath = "Icon/icon_load_per";
				this.name.text = ConfigFileMgr.GetContentByKey("UpgradePro3", null);
				// Rows for load per transporter, walking speed, elevator movement speed, miner
				// count and miner walking speed hide the coin image; the other rows leave it as
				// the prefab has it.
				this.coinImg.gameObject.SetActive(false);
			}
			else if (this.pro == PropertyType.WalkingSpeed)
			{
				iconPath = "Icon/icon_movementSpeed";
				this.name.text = ConfigFileMgr.GetContentByKey("UpgradePro4", null);
				this.coinImg.gameObject.SetActive(false);
			}
			else if (this.pro == PropertyType.TranExtraction)
			{
				iconPath = "Icon/icon_extraction";
				this.name.text = ConfigFileMgr.GetContentByKey("UpgradePro5", null);
			}
		}
		else if (this.managerType == EManagerType.Elevator)
		{
			if (this.pro == PropertyType.EleExtraction)
			{
				iconPath = "Icon/icon_extraction";
				// The warehouse and the elevator both use key UpgradePro5 for extraction, while
				// the shaft uses UpgradePro11.
				this.name.text = ConfigFileMgr.GetContentByKey("UpgradePro5", null);
			}
			else if (this.pro == PropertyType.EleLoad)
			{
				iconPath = "Icon/icon_load";
				this.name.text = ConfigFileMgr.GetContentByKey("UpgradePro6", null);
			}
			else if (this.pro == PropertyType.EleMovementSpeed)
			{
				iconPath = "Icon/icon_movement_ele";
				this.name.text = ConfigFileMgr.GetContentByKey("UpgradePro10", null);
				this.coinImg.gameObject.SetActive(false);
			}
			else if (this.pro == PropertyType.EleLoadingSpeed)
			{
				iconPath = "Icon/icon_loading_ele";
				// Elevator loading speed shares its label key with warehouse loading speed.
				this.name.text = ConfigFileMgr.GetContentByKey("UpgradePro2", null);
			}
		}
		else if (this.managerType == EManagerType.Shaft)
		{
			if (this.pro == PropertyType.Miners)
			{
				iconPath = "Icon/icon_miners";
				this.name.text = ConfigFileMgr.GetContentByKey("UpgradePro9", null);
				this.coinImg.gameObject.SetActive(false);
			}
			else if (this.pro == PropertyType.MinerWalkingSpeed)
			{
				iconPath = "Icon/icon_movementSpeed";
				this.name.text = ConfigFileMgr.GetContentByKey("UpgradePro4", null);
				this.coinImg.gameObject.SetActive(false);
			}
			else if (this.pro == PropertyType.MiningSpeed)
			{
				iconPath = "Icon/icon_mining";
				this.name.text = ConfigFileMgr.GetContentByKey("UpgradePro7", null);
			}
			else if (this.pro == PropertyType.WorkerCapacity)
			{
				// Worker capacity reuses the transporter icon.
				iconPath = "Icon/icon_transporters";
				this.name.text = ConfigFileMgr.GetContentByKey("UpgradePro8", null);
			}
			else if (this.pro == PropertyType.MineExtraction)
			{
				iconPath = "Icon/icon_extraction";
				this.name.text = ConfigFileMgr.GetContentByKey("UpgradePro11", null);
			}
		}
		// Loads the texture from a Resources path and wraps its whole area in a new sprite pivoted
		// at the center.
		Texture2D texture2D = Resources.Load(iconPath) as Texture2D;
		this.icon.sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
		// Row 0 gets evenColor, row 1 gets oddColor, and so on, which gives the list stripes.
		if (this.index % 2 == 0)
		{
			base.gameObject.GetComponent<Image>().color = this.evenColor;
		}
		else
		{
			base.gameObject.GetComponent<Image>().color = this.oddColor;
		}
	}

	/// <summary>
	/// level is how many levels the panel would add; 0 makes every gain show as +0.
	/// </summary>
	public void RefreshView(int level = 0)
	{
		if (this.managerType == EManagerType.Warehouse)
		{
			// Each branch compares the stat at the current level with the stat at current level
			// plus level and shows the difference as the gain.
			this.warehouseInfo = ZGameDataMgr._warehouseDataMgr.GetWarehouseByID(this.mainView.area);
			if (this.pro == PropertyType.TranExtraction)
			{
				BigNumber extraction = LWarehouseManager.GetExtraction(this.warehouseInfo);
				// For example, an extraction of 40 /s now and 55 /s ten levels up shows 40 /s and
				// +15.
				BigNumber extraction2 = LWarehouseManager.GetExtraction(this.warehouseInfo, this.warehouseInfo.level + level);
				this.curText.text = extraction.ToString() + " /s";
				this.nextText.text = "+" + extraction2.Minus(extraction).ToString();
				return;
			}
			if (this.pro == PropertyType.Transporters)
			{
				int transporters = LWarehouseManager.GetTransporters(this.warehouseInfo);
				int transporters2 = LWarehouseManager.GetTransporters(this.warehouseInfo, this.warehouseInfo.level + level);
				// Whole-number stats such as the transporter count are shown bare, and their gain
				// is a plain integer difference: 3 now and 5 later gives +2.
				this.curText.text = string.Concat(transporters);
				this.nextText.text = "+" + (transporters2 - transporters);
				return;
			}
			if (this.pro == PropertyType.LoadingSpeed)
			{
				BigNumber loadingSpeed = LWarehouseManager.GetLoadingSpeed(this.warehouseInfo);
				BigNumber loadingSpeed2 = LWarehouseManager.GetLoadingSpeed(this.warehouseInfo, this.warehouseInfo.level + level);
				this.curText.text = loadingSpeed.ToString() + " /s";
				this.nextText.text = "+" + loadingSpeed2.Minus(loadingSpeed).ToString();
				return;
			}
			if (this.pro == PropertyType.LoadperTransporter)
			{
				BigNumber loadPerTransporter = LWarehouseManager.GetLoadPerTransporter(this.warehouseInfo);
				BigNumber loadPerTransporter2 = LWarehouseManager.GetLoadPerTransporter(this.warehouseInfo, this.warehouseInfo.level + level);
				// Load per transporter is a capacity, not a rate, so it gets no /s suffix.
				this.curText.text = loadPerTransporter.ToString();
				this.nextText.text = "+" + loadPerTransporter2.Minus(loadPerTransporter).ToString();
				return;
			}
			if (this.pro == PropertyType.WalkingSpeed)
			{
				float walkingSpeed = LWarehouseManager.GetWalkingSpeed(this.warehouseInfo);
				float walkingSpeed2 = LWarehouseManager.GetWalkingSpeed(this.warehouseInfo, this.warehouseInfo.level + level);
				this.curText.text = string.Concat(walkingSpeed);
				// Float gains use two decimals with group separators in the invariant culture: a
				// gain of 0.5 shows as +0.50 and 1234.5 as +1,234.50, while the current value uses
				// the default float text.
				this.nextText.text = "+" + (walkingSpeed2 - walkingSpeed).ToString("#,0.00", CultureInfo.InvariantCulture);
				return;
			}
		}
		else if (this.managerType == EManagerType.Elevator)
		{
			this.elevatorInfo = ZGameDataMgr._elevatorDataMgr.GetElevatorByID(this.mainView.area);
			if (this.pro == PropertyType.EleExtraction)
			{
				// The elevator's extraction also takes the area, unlike the other elevator stats.
				BigNumber extraction = LElevatorManager.GetExtraction(this.elevatorInfo, this.mainView.area);
				BigNumber extraction2 = LElevatorManager.GetExtraction(this.elevatorInfo, this.elevatorInfo.level + level, this.mainView.area);
				this.curText.text = extraction.ToString() + " /s";
				this.nextText.text = "+" + extraction2.Minus(extraction).ToString();
				return;
			}
			if (this.pro == PropertyType.EleLoad)
			{
				BigNumber load = LElevatorManager.GetLoad(this.elevatorInfo);
				BigNumber load2 = LElevatorManager.GetLoad(this.elevatorInfo, this.elevatorInfo.level + level);
				this.curText.text = load.ToString();
				this.nextText.text = "+" + load2.Minus(load).ToString();
				return;
			}
			if (this.pro == PropertyType.EleMovementSpeed)
			{
				float movemontSpeed = LElevatorManager.GetMovemontSpeed(this.elevatorInfo);
				float movemontSpeed2 = LElevatorManager.GetMovemontSpeed(this.elevatorInfo, this.elevatorInfo.level + level);
				this.curText.text = string.Concat(movemontSpeed);
				this.nextText.text = "+" + (movemontSpeed2 - movemontSpeed).ToString("#,0.00", CultureInfo.InvariantCulture);
				return;
			}
			if (this.pro == PropertyType.EleLoadingSpeed)
			{
				BigNumber loadingSpeed = LElevatorManager.GetLoadingSpeed(this.elevatorInfo);
				BigNumber loadingSpeed2 = LElevatorManager.GetLoadingSpeed(this.elevatorInfo, this.elevatorInfo.level + level);
				this.curText.text = loadingSpeed.ToString() + " /s";
				this.nextText.text = "+" + loadingSpeed2.Minus(loadingSpeed).ToString();
				return;
			}
		}
		else if (this.managerType == EManagerType.Shaft)
		{
			// The shaft is picked by area and by shaftIndex, which the panel copies to this row.
			this.shaftInfo = ZGameDataMgr._shaftDataMgr.GetShaftItemByIDAndIndex(this.mainView.area, this.shaftIndex);
			if (this.pro == PropertyType.MineExtraction)
			{
				BigNumber extraction = LShaftManager.GetExtraction(this.shaftInfo);
				BigNumber extraction2 = LShaftManager.GetExtraction(this.shaftInfo, this.shaftInfo.level + level);
				this.curText.text = extraction.ToString() + " /s";
				this.nextText.text = "+" + extraction2.Minus(extraction).ToString();
				return;
			}
			if (this.pro == PropertyType.Miners)
			{
				int miners = LShaftManager.GetMiners(this.shaftInfo);
				int miners2 = LShaftManager.GetMiners(this.shaftInfo, this.shaftInfo.level + level);
				this.curText.text = string.Concat(miners);
				this.nextText.text = "+" + (miners2 - miners);
				return;
			}
			if (this.pro == PropertyType.MinerWalkingSpeed)
			{
				float walkingSpeed = LShaftManager.GetWalkingSpeed(this.shaftInfo);
				float walkingSpeed2 = LShaftManager.GetWalkingSpeed(this.shaftInfo, this.shaftInfo.level + level);
				this.curText.text = string.Concat(walkingSpeed);
				this.nextText.text = "+" + (walkingSpeed2 - walkingSpeed).ToString("#,0.00", CultureInfo.InvariantCulture);
				return;
			}
			// Mining speed is a rate, so it gets the /s suffix.
			if (this.pro == PropertyType.MiningSpeed)
			{
				BigNumber miningSpeed = LShaftManager.GetMiningSpeed(this.shaftInfo);
				BigNumber miningSpeed2 = LShaftManager.GetMiningSpeed(this.shaftInfo, this.shaftInfo.level + level);
				this.curText.text = miningSpeed.ToString() + " /s";
				this.nextText.text = "+" + miningSpeed2.Minus(miningSpeed).ToString();
				return;
			}
			if (this.pro == PropertyType.WorkerCapacity)
			{
				// Worker capacity shows as an amount with no suffix, like elevator load.
				BigNumber workerCapacity = LShaftManager.GetWorkerCapacity(this.shaftInfo);
				BigNumber workerCapacity2 = LShaftManager.GetWorkerCapacity(this.shaftInfo, this.shaftInfo.level + level);
				this.curText.text = workerCapacity.ToString();
				this.nextText.text = "+" + workerCapacity2.Minus(workerCapacity).ToString();
				return;
			}
		}
	}
}
