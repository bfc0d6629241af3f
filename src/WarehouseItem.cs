/// <summary>
/// Runtime data for the warehouse: base loading and walking stats, cost factors, a transporter
/// count, a level starting at 1 and a running BigNumber total. AddLevel, AddTransportation and
/// MinusTransportation raise ChangeLevel or ChangeNum after each change.
/// </summary>
public class WarehouseItem
{
    #region 控数据管理
    public event NumManipulationHandler ChangeNum;
    public event NumManipulationHandler ChangeLevel;
    #endregion

    /// <summary>
    /// Both constructors start at level 1, and Clone does not copy level, so a clone keeps 1 until
    /// it is set.
    /// </summary>
    private int _level = 1;
    private int _index;
    private int _transporters;
    private float _walkingSpeed;
    /// <summary>
    /// These factors are only stored and returned; nothing in this class uses them in a
    /// calculation.
    /// </summary>
    private float _loadingSpeedXBefore20;
    private float _loadingSpeedXAfter20;
    private float _updateCostXBefore25;
    private float _updateCostXAfter25;

    private BigNumber _loadPerTransporter;
    private BigNumber _loadingSpeed;
    private BigNumber _updateCost;

    /// <summary>
    /// Starts as a new BigNumber and is not copied by Clone.
    /// </summary>
    private BigNumber _transportation = new BigNumber();

    public WarehouseItem(int index, BigNumber loadingSpeed, float loadingSpeedXBefore20, float loadingSpeedXAfter20, BigNumber loadPer, float walkingSpeed,
        int transporters, BigNumber updateCost, float updateCostXBefore25, float updateCostXAfter25)
    {
        this._index = index;
        this._loadingSpeed = loadingSpeed;
        this._loadingSpeedXBefore20 = loadingSpeedXBefore20;
        this._loadingSpeedXAfter20 = loadingSpeedXAfter20;
        this._loadPerTransporter = loadPer;
        this._walkingSpeed = walkingSpeed;
        this._transporters = transporters;
        this._updateCost = updateCost;
        this._updateCostXBefore25 = updateCostXBefore25;
        this._updateCostXAfter25 = updateCostXAfter25;
    }

    public WarehouseItem()
    {

    }

    /// <summary>
    /// Copies config fields only; level, _transportation and event handlers are left as they are.
    /// </summary>
    public void Clone(WarehouseItem item)
    {
        this._index = item.index;
        this._loadingSpeed = item.loadingSpeed;
        this._loadingSpeedXBefore20 = item.loadingSpeedXBefore20;
        this._loadingSpeedXAfter20 = item.loadingSpeedXAfter20;
        this._loadPerTransporter = item.loadPerTransporter;
        this._walkingSpeed = item.walkingSpeed;
        this._transporters = item.transporters;
        this._updateCost = item.updateCost;
        this._updateCostXBefore25 = item.updateCostXBefore25;
        this._updateCostXAfter25 = item.updateCostXAfter25;
    }

    #region getter
    public int index { get { return _index; } }
    /// <summary>
    /// The setter does not raise ChangeLevel; only AddLevel does.
    /// </summary>
    public int level { get { return _level; } set { this._level = value; } }

    public float walkingSpeed { get { return _walkingSpeed; } }
    public int transporters { get { return _transporters; } }
    public float loadingSpeedXBefore20 { get { return _loadingSpeedXBefore20; } }
    public float loadingSpeedXAfter20 { get { return _loadingSpeedXAfter20; } }
    public float updateCostXBefore25 { get { return _updateCostXBefore25; } }
    public float updateCostXAfter25 { get { return _updateCostXAfter25; } }

    public BigNumber loadPerTransporter { get { return _loadPerTransporter; } }
    public BigNumber loadingSpeed { get { return _loadingSpeed; } }
    public BigNumber updateCost { get { return _updateCost; } }


    public BigNumber totalTransportation
    {
        get { return _transportation; }
    }
    #endregion

    /// <summary>
    /// Level 1 with AddLevel(4) becomes 5, and then ChangeLevel fires.
    /// </summary>
    public void AddLevel(int level)
    {
        _level += level;
        OnLevelUp();
    }

    public void AddTransportation(BigNumber value)
    {
        _transportation.Add(value);
        OnNumChanged();
    }

    /// <summary>
    /// Subtracts from the running total and then raises ChangeNum.
    /// </summary>
    public void MinusTransportation(BigNumber value)
    {
        _transportation.Minus(value);
        OnNumChanged();
    }

    /// <summary>
    /// Fires ChangeLevel for any delta passed to AddLevel, including a negative one.
    /// </summary>
    protected virtual void OnLevelUp()
    {
        if (null != ChangeLevel)
            ChangeLevel();
    }

    protected virtual void OnNumChanged()
    {
        if (null != ChangeNum)
            ChangeNum();
    }
}
