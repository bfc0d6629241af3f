/*
 * Stores one elevator's configuration and its live counters. The full constructor, or Clone on an
 * instance built with the parameterless constructor, supplies the fixed values: loading speed,
 * load and upgrade cost as BigNumbers, plus their float factors and move speed. Level, loaded ore
 * and stored ore change at runtime through the Add and Minus methods, and each raises a matching
 * no-argument event after the change, so listeners read the new value back from the properties.
 */
using UnityEngine;

public class ElevatorItem
{
    private int _index;
    /// <summary>
    /// Starts at 1 for every instance, including ones later filled by Clone.
    /// </summary>
    private int _level = 1;
    private float _loadingSpeedXBefore20;
    private float _loadingSpeedXAfter20;
    private float _loadXBefore20;
    private float _loadXAfter20;
    private float _moveSpeed;
    private float _movementSpeedX;
    private float _updateCostXBefore20;
    private float _updateCostXAfter20;

    //换乘能力
    private BigNumber _loaderCapacity = new BigNumber();
    //装载速度
    private BigNumber _loadingSpeed;
    //装载（载重）
    private BigNumber _load;
    //升级消耗
    private BigNumber _updateCost;

    //装载矿石
    private BigNumber _loadGameCoin = new BigNumber();
    //仓库矿石值
    private BigNumber _storeGameCoin = new BigNumber();


    /// <summary>
    /// These three events are raised only from the Add and Minus methods below; assigning level
    /// through its setter does not raise ChangeLevel.
    /// </summary>
    public event NumManipulationHandler ChangeLoadNum;
    public event NumManipulationHandler ChangeStoreNum;

    public event NumManipulationHandler ChangeLevel;

    public ElevatorItem(int index, BigNumber loadingSpeed, float loadingSpeedXBefore20, float loadingSpeedXAfter20, 
        BigNumber load , float loadXBefore20, float loadXAfter20 , 
        float moveSpeed ,  float movementSpeedX , BigNumber updateCost, float updateCostXBefore20, float updateCostXAfter20)
    {
        _index = index;
        _loadingSpeed = loadingSpeed;
        _loadingSpeedXBefore20 = loadingSpeedXBefore20;
        _loadingSpeedXAfter20 = loadingSpeedXAfter20;
        _load = load;
        _loadXBefore20 = loadXBefore20;
        _loadXAfter20 = loadXAfter20;
        _moveSpeed = moveSpeed;
        _movementSpeedX = movementSpeedX;
        _updateCost = updateCost;
        _updateCostXBefore20 = updateCostXBefore20;
        _updateCostXAfter20 = updateCostXAfter20;
    }

    /// <summary>
    /// Leaves every config field at its default until Clone fills them.
    /// </summary>
    public ElevatorItem()
    {
    }

    /// <summary>
    /// Copies only the twelve constructor values; level, loaderCapacity and both ore counters keep
    /// this item's current values.
    /// </summary>
    public void Clone(ElevatorItem item)
    {
        _index = item.index;
        _loadingSpeed = item.loadingSpeed;
        _loadingSpeedXBefore20 = item.loadingSpeedXBefore20;
        _loadingSpeedXAfter20 = item.loadingSpeedXAfter20;
        _load = item.load;
        _loadXBefore20 = item.loadXBefore20;
        _loadXAfter20 = item.loadXAfter20;
        _moveSpeed = item.moveSpeed;
        _movementSpeedX = item.movementSpeedX;
        _updateCost = item.updateCost;
        _updateCostXBefore20 = item.updateCostXBefore20;
        _updateCostXAfter20 = item.updateCostXAfter20;
    }

    //第几电梯
    public int index
    {
        get { return _index; }
    }

    //等级
    public int level
    {
        get { return _level; }
        // Plain assignment with no event; AddLevel is the path that notifies listeners.
        set { _level = value; }
    }

    //移动速度
    public float movementSpeed
    {
        // Shares _moveSpeed with the read-only moveSpeed property, so writing here changes both.
        set { _moveSpeed = value; }
        get { return _moveSpeed; }
    }

    public float loadingSpeedXBefore20
    {
        get { return _loadingSpeedXBefore20; }
    }

    public float loadingSpeedXAfter20
    {
        get { return _loadingSpeedXAfter20; }
    }

    public float loadXBefore20
    {
        get { return _loadXBefore20; }
    }

    public float loadXAfter20
    {
        get { return _loadXAfter20; }
    }

    public float moveSpeed
    {
        get { return _moveSpeed; }
    }

    public float movementSpeedX
    {
        get { return _movementSpeedX; }
    }

    public float updateCostXBefore20
    {
        get { return _updateCostXBefore20; }
    }

    public float updateCostXAfter20
    {
        get { return _updateCostXAfter20; }
    }

    public BigNumber load
    {
        get { return _load; }
    }

    public BigNumber loadingSpeed
    {
        get { return _loadingSpeed; }
    }

    public BigNumber updateCost
    {
        get { return _updateCost; }
    }

    public BigNumber loaderCapacity
    {
        get { return _loaderCapacity; }
        set { _loaderCapacity = value; }
    }


    public BigNumber storeGameCoin
    {
        get { return _storeGameCoin; }

    }


    //等级增加减少
    public void AddLevel(int value)
    {
        // A negative value lowers the level; the event fires after the new level is stored.
        _level += value;
        OnLevelChanged();
    }

    public void AddStoreGameCoin(BigNumber value)
    {
        // Changes the stored BigNumber through Add, then notifies ChangeStoreNum.
        _storeGameCoin.Add(value);
        OnStoreNumChanged();
    }

    public void MinusStoreGameCoin(BigNumber value)
    {
        _storeGameCoin.Minus(value);
        OnStoreNumChanged();
    }

    public BigNumber loadGameCoin
    {
        get { return _loadGameCoin; }
    }

    public void AddLoadGameCoin(BigNumber value)
    {
        _loadGameCoin.Add(value);
        OnLoadNumChanged();
    }

    public void MinusLoadGameCoin(BigNumber value)
    {
        // Subtracts first, so ChangeLoadNum listeners see the reduced amount.
        _loadGameCoin.Minus(value);
        OnLoadNumChanged();
    }

    // 装载矿石变化
    protected virtual void OnLoadNumChanged()
    {
        // The null check skips the call when nobody has subscribed, since invoking a null delegate
        // would throw.
        if (ChangeLoadNum != null)
            ChangeLoadNum();
    }

    //仓库矿石变化
    protected virtual void OnStoreNumChanged()
    {
        if (ChangeStoreNum != null)
            ChangeStoreNum();
    }
    
    //等级变化
    protected virtual void OnLevelChanged()
    {
        if (ChangeLevel != null)
            ChangeLevel();
    }
}
