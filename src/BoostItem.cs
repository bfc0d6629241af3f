/*
 * Describes one boost offer (id, price, multiple, duration, purchase limit) together with its live
 * timer lastForSecond and a free-use count that starts at 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BoostItem 
{
    private int _boostID;
    private int _multiple;
    private int _price;
    private int _duration;
    private bool _limit;
    private int _limitTimes;

    //剩余时间
    public int lastForSecond;
    //局内免费次数
    public int count = 1;

    /// <summary>
    /// Sets only the multiple; every other config field stays zero or false.
    /// </summary>
    public BoostItem(int multiple)
    {
        _multiple = multiple;
    }

    public BoostItem(int boostID, int price, int multiple, int duration, bool limit, int limitTimes)
    {
        _boostID = boostID;
        _price = price;
        _multiple = multiple;
        _duration = duration;
        _limit = limit;
        _limitTimes = limitTimes;
    }

    public int boostID
    {
        get { return _boostID; }
    }

    public int price
    {
        get { return _price; }
    }

    public int multiple
    {
        get { return _multiple; }
    }

    public int duration
    {
        get { return _duration; }
    }

    public bool limit
    {
        get { return _limit; }
    }

    public int limitTimes
    {
        get { return _limitTimes; }
    }


    //更新号增益时间
    public bool UpdateSec()
    {
        // Consumes one second and returns true while time remains; e.g. lastForSecond 1 returns
        // true and drops to 0, and the next call returns false without going negative.
        if (lastForSecond > 0)
        {
            lastForSecond--;
            return true;
        }
        else
        {
            return false;
        }
        
    }
}
