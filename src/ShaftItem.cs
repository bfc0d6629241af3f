/// <summary>
/// Runtime data for one shaft: base stats and cost factors set by the constructor or Clone, a
/// mutable level and a BigNumber of collected coin. AddLevel and the collect methods raise
/// ChangeLevel and ChangeNum so listeners can refresh after each change.
/// </summary>
public class ShaftItem
{
    #region 控数据管理
    public event NumManipulationHandler ChangeNum;
    public event NumManipulationHandler ChangeLevel;
    #endregion

    private int _index;
    private int _level;   
    private float _updatePriceX;
    private int _minersBase;
    private int _walkingSpeedBase;
    private float _workerCapactiyBaseX;
    private float _miningSpeedX;

    /// <summary>
    /// Starts as a new BigNumber and is changed only through AddCollectCoin and MinusCollectCoin,
    /// which both raise ChangeNum.
    /// </summary>
    private BigNumber _collect = new BigNumber();
    private BigNumber _workerCapactiyBase;
    private BigNumber _unlockCost;
    private BigNumber _updateCost;
    private BigNumber _miningSpeedBase;

    public ShaftItem(int index, int level, BigNumber unlockCost, BigNumber updateCost, float updatePriceX, int minersBase
    , int walkingSpeedBase, BigNumber miningSpeedBase, float miningSpeedX,BigNumber workerCapactiyBase,float workerCapactiyBaseX)
    {
        this._index = index;
        this._level = level;
        this._unlockCost = unlockCost;
        this._updateCost = updateCost;
        this._updatePriceX = updatePriceX;
        this._minersBase = minersBase;
        this._walkingSpeedBase = walkingSpeedBase;
        this._miningSpeedBase = miningSpeedBase;
        this._miningSpeedX = miningSpeedX;
        this._workerCapactiyBase = workerCapactiyBase;
        this._workerCapactiyBaseX = workerCapactiyBaseX;
    }

    /// <summary>
    /// Leaves every field at its default so that Clone can fill it afterwards.
    /// </summary>
    public ShaftItem()
    {
    }

   
    /// <summary>
    /// Copies stats and level from the source, but not _collect and not event subscribers.
    /// </summary>
    public void Clone(ShaftItem item)
    {
        this._index = item.index;
        this._level = item.level;
        this._unlockCost = item.unlockCost;
        this._updateCost = item.updateCost;
        this._updatePriceX = item.updatePriceX;
        this._minersBase = item.minersBase;
        this._walkingSpeedBase = item.walkingSpeedBase;
        this._miningSpeedBase = item.miningSpeedBase;
        this._miningSpeedX = item.miningSpeedX;
        this._workerCapactiyBase = item.workerCapactiyBase;
        this._workerCapactiyBaseX = item.workerCapactiyBaseX;
    }

    public int level
    {
        get { return _level; }
        // Setting level directly does not raise ChangeLevel; only AddLevel does.
        set { this._level = value; }
    }
    public int index { get { return _index; } }
    public float updatePriceX { get { return _updatePriceX; } }
    public int minersBase { get { return _minersBase; } }
    public int walkingSpeedBase { get { return _walkingSpeedBase; } }
    public float workerCapactiyBaseX { get { return _workerCapactiyBaseX; } }
    public float miningSpeedX { get { return _miningSpeedX; } }


    public BigNumber workerCapactiyBase { get { return _workerCapactiyBase; } }

    public BigNumber unlockCost { get { return _unlockCost; } }

    public BigNumber updateCost { get { return _updateCost; } }

    public BigNumber miningSpeedBase { get { return _miningSpeedBase; } }

    /// <summary>
    /// Adds a delta and then fires ChangeLevel once: level 5 with AddLevel(3) becomes 8.
    /// </summary>
    public void AddLevel(int level)
    {
        _level += level;
        OnLevelChanged();
    }

    public BigNumber collect
    {
        get { return _collect; }
    }

    public void AddCollectCoin(BigNumber value)
    {
        _collect.Add(value);
        OnNumChanged();
    }

    public void MinusCollectCoin(BigNumber value)
    {
        _collect.Minus(value);
        OnNumChanged();
    }

    /// <summary>
    /// The null check skips the call when nothing is subscribed; being protected virtual,
    /// subclasses can override how the event is raised.
    /// </summary>
    protected virtual void OnNumChanged()
    {
        if (null != ChangeNum)
            ChangeNum();
    }

    protected virtual void OnLevelChanged()
    {
        if (null != ChangeLevel)
            ChangeLevel();
    }
}
