/*
 * Holds skill data rows. SkillItemInfo parses a "type=value" cost string and an alternating
 * "mine=value" effect string into typed fields. SkillShopItem only stores shop row values passed
 * to its constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillItemInfo
{
    private int _skillID;
    private int _level;
    private SkillpointType _costType;
    private int _costValue;
    private Dictionary<MineType, float> _effects = new Dictionary<MineType, float>();

    public SkillItemInfo(int skillID,int level, string costStr, string effectStr)
    {
        this._skillID = skillID;
        this._level = level;
        // 技能专精点
        string[] cost = costStr.Split('=');
        if (cost.Length == 2)
        {
            this._costType = (SkillpointType)(int.Parse(cost[0]));
            this._costValue = int.Parse(cost[1]);
        }

        // 技能效果
        string[] effects = effectStr.Split('=');
        // Keys and values alternate, with '=' as the only separator: "1=0.5=3=0.2" maps mine 1 to
        // 0.5 and mine 3 to 0.2. An odd part count skips all effects, a repeated mine type makes
        // Dictionary.Add throw, and float.Parse follows the current culture's decimal separator.
        if (effects.Length % 2 == 0)
        {
            for (int i = 0; i < effects.Length; i += 2)
            {
                _effects.Add((MineType)(int.Parse(effects[i])), float.Parse(effects[i + 1]));
            }
        }
    }

    public int skillID
    {
        get { return _skillID; }
    }
    public int level
    {
        get { return _level; }
    }
}

public class SkillShopItem
{
    private int _shopID;
    private int _pointGet;
    private int _diamondCost;
    private BigNumber _goldCost;
    private float _goldCostX;

    private SkillpointType _pointType;

    /// <summary>
    /// The point type comes before the point amount in the argument order.
    /// </summary>
    public SkillShopItem(int shopID, SkillpointType pointType,int point, int diamondCost, BigNumber goldCost, float goldCostX)
    {
        this._shopID = shopID;
        this._pointGet = point;
        this._diamondCost = diamondCost;
        this._goldCost = goldCost;
        this._goldCostX = goldCostX;
        this._pointType = pointType;
    }

    public int shopID
    {
        get { return _shopID; }
    }
    public int diamondCost
    {
        get { return _diamondCost; }
    }
    public BigNumber goldCost
    {
        get { return _goldCost; }
    }
    public float goldCostX
    {
        get { return _goldCostX; }
    }
    public SkillpointType pointType
    {
        get { return _pointType; }
    }
    public int pointGet
    {
        get { return _pointGet; }
    }
}
