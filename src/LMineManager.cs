/*
 * Read-only record of one mine level. It holds a level number, a prestige reward, integer income
 * values for five currencies (gold, diamond, ruby, sapphire, crystal) and a BigNumber cost for
 * each currency. All values are set once in the constructor and exposed only through getters, so
 * an instance never changes after it is built.
 */
using UnityEngine;

#region 矿区数据

/// <summary>
/// 矿区数据
/// </summary>
public class MineLevelItem
{
    private int _level;
    private int _prestigeReward;
    private int _goldIncome;
    private int _diamondIncome;
    private int _rubyIncome;
    private int _sapphireIncome;
    private int _crystalIncome;
    /// <summary>
    /// Costs are BigNumber while incomes are int, so costs can exceed the int range that incomes
    /// are limited to.
    /// </summary>
    private BigNumber _goldCost;
    private BigNumber _diamondCost;
    private BigNumber _rubyCost;
    private BigNumber _sapphireCost;
    private BigNumber _crystalCost;

    /// <summary>
    /// Arguments map by position. The five int incomes come before the five BigNumber costs, and
    /// both groups follow gold, diamond, ruby, sapphire, crystal order. Swapping two arguments of
    /// the same type still compiles but silently mixes up currencies.
    /// </summary>
    public MineLevelItem(int level, int reward, int goldIncome, int diamondIncome, int rubyIncome, int sapphireIncome, int crystalIncome,
        BigNumber goldCost, BigNumber diamondCost, BigNumber rubyCost, BigNumber sapphireCost, BigNumber crystalCost)
    {
        this._level = level;
        this._prestigeReward = reward;
        this._goldIncome = goldIncome;
        this._diamondIncome = diamondIncome;
        this._rubyIncome = rubyIncome;
        this._sapphireIncome = sapphireIncome;
        this._crystalIncome = crystalIncome;
        this._goldCost = goldCost;
        this._diamondCost = diamondCost;
        this._rubyCost = rubyCost;
        this._sapphireCost = sapphireCost;
        this._crystalCost = crystalCost;
    }

    public int level
    {
        get { return _level; }
    }
    /// <summary>
    /// Returns the constructor's reward argument.
    /// </summary>
    public int prestigeReward
    {
        get { return _prestigeReward; }
    }

    public int goldIncome
    {
        get { return _goldIncome; }
    }
    public int diamondIncome
    {
        get { return _diamondIncome; }
    }
    public int rubyIncome
    {
        get { return _rubyIncome; }
    }
    public int sapphireIncome
    {
        get { return _sapphireIncome; }
    }
    public int crystalIncome
    {
        get { return _crystalIncome; }
    }

    public BigNumber goldCost
    {
        get { return _goldCost; }
    }
    public BigNumber diamondCost
    {
        get { return _diamondCost; }
    }
    public BigNumber rubyCost
    {
        get { return _rubyCost; }
    }
    public BigNumber sapphireCost
    {
        get { return _sapphireCost; }
    }
    public BigNumber crystalCost
    {
        get { return _crystalCost; }
    }
}

#endregion
