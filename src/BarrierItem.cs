/*
 * Models one unlockable barrier: a fixed id, index and coin cost, a countdown in seconds, and a
 * state whose changes are broadcast through handler. A per-second UpdateSec call drives the
 * countdown, and ChangeState is the only path that raises the event.
 */
using UnityEngine;

public class BarrierItem
{
    //唯一ID
    private int _id;
    //索引， 第几个屏障
    private int _index;
    // 解锁倒计时
    private int _timeSec;
    //花费金币
    private BigNumber _costCoin;
    //状态
    private BarrierStatus _state;


    public event BarrierStatusHandler handler; //Barrier 状态

    public BarrierItem(int id, int index, int timeSec, BigNumber cost)
    {
        _id = id;
        _index = index;
        _timeSec = timeSec;
        _costCoin = cost;
    }

    /// <summary>
    /// Overwrites every field from another item, state included, without raising handler, and
    /// leaves this item's own subscribers in place.
    /// </summary>
    public void Copy(BarrierItem newItem)
    {
        _id = newItem.id;
        _index = newItem.index;
        _timeSec = newItem.timeSecond;
        _costCoin = newItem.barrierCost;
        _state = newItem.state;
    }

    public int id
    {
        get { return _id; }
    }

    public int index
    {
        get { return _index; }
    }

    public BigNumber barrierCost
    {
        get { return _costCoin; }
    }

    public int timeSecond
    {
        set { _timeSec = value; }
        get { return _timeSec; }
    }

    public BarrierStatus state
    {
        get { return _state; }
    }

    public void ChangeState(BarrierStatus s)
    {
        // Same-state calls return early, so subscribers hear only real transitions.
        if (_state != s)
        {
            _state = s;
            if (handler != null)
                handler(s);
        }
    }

    //更新  倒计时
    public void UpdateSec()
    {
        // Counts down only while Unlocking; e.g. timeSec 2 becomes 1, then 0, and that second tick
        // switches to Finish.
        if (_state == BarrierStatus.Unlocking)
        {
            _timeSec--;
            if (_timeSec <= 0)
            {
                ChangeState(BarrierStatus.Finish);
            }
        }
    }
}
