/*
 * Keeps skill point balances by type and the current gold price of each skill-shop entry, and
 * stores both in UserDefault as "===" separated strings. BuySkillPoint adds points and, for gold
 * purchases, records or raises that entry's price. GetGoldCost returns the catalog goldCost until
 * an entry has a recorded price, then the recorded one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;

public class ResearchDataMgr : DataInterface
{
    /// <summary>
    /// Gold price for each shop id. An entry appears only after it has been bought with gold once.
    /// </summary>
    private Dictionary<int, BigNumber> _sellPriceInfos = new Dictionary<int, BigNumber>();
    private Dictionary<SkillpointType, int> _pointCounts = new Dictionary<SkillpointType, int>();

    #region DataManager
    public void LoadDataMgr()
    {
        ParseSaleInfoData();
        ParseSkillpointInfoData();
    }

    public void SaveDataMgr()
    {
        SaveSaleInfoData();
        SaveSkillpointInfoData();
    }
    #endregion

    public void ParseSaleInfoData()
    {
        string dataStr = UserDefault.getInstance().getStringForKey("Player_skillpoint_saleinfo_Key");
        if (!string.IsNullOrEmpty(dataStr))
        {
            string[] dataSplitArray = Regex.Split(dataStr, "===", RegexOptions.IgnoreCase);
            // Stored as id===number===units triples: "2===1.5===3" gives shop 2 a price of
            // BigNumber(1.5, 3). Add throws on a repeated id.
            for (int i = 0; i < (dataSplitArray.Length) / 3; i++)
            {
                int saleID = int.Parse(dataSplitArray[3 * i]);
                double number = double.Parse(dataSplitArray[3 * i + 1]);
                int units = int.Parse(dataSplitArray[3 * i + 2]);
                _sellPriceInfos.Add(saleID, new BigNumber(number, units));
            }
        }
    }

    public void ParseSkillpointInfoData()
    {
        string dataStr = UserDefault.getInstance().getStringForKey("Player_skillpoint_info_Key");
        if (!string.IsNullOrEmpty(dataStr))
        {
            string[] dataSplitArray = Regex.Split(dataStr, "===", RegexOptions.IgnoreCase);
            // Stored as type===count pairs; a repeated type throws.
            for (int i = 0; i < (dataSplitArray.Length) / 2; i++)
            {
                int pointType = int.Parse(dataSplitArray[2 * i]);
                int pointNum = int.Parse(dataSplitArray[2 * i + 1]);
                _pointCounts.Add((SkillpointType)pointType, pointNum);
            }
        }
    }

    public int GetSkillpointValue(SkillpointType type)
    {
        if (_pointCounts.ContainsKey(type))
        {
            return _pointCounts[type];
        }
        // A type with no entry counts as 0 points.
        return 0;
    }

    public void BuySkillPoint(SkillShopItem info, bool isGold = false)
    {
        if (isGold)
        {
            if (_sellPriceInfos.ContainsKey(info.shopID))
            {
                // The first gold purchase records info.goldCost as the price. Each later one
                // applies MultiplyChange with goldCostX to the recorded price.
                _sellPriceInfos[info.shopID].MultiplyChange(info.goldCostX);
            }
            else
            {
                _sellPriceInfos.Add(info.shopID, info.goldCost);
            }
        }
        // Points are granted for every purchase, whether paid in gold or not.
        if (_pointCounts.ContainsKey(info.pointType))
        {
            _pointCounts[info.pointType] += info.pointGet;
        }
        else
        {
            _pointCounts.Add(info.pointType, info.pointGet);
        }
    }

    public BigNumber GetGoldCost(SkillShopItem info)
    {
        if (_sellPriceInfos.ContainsKey(info.shopID))
        {
            return _sellPriceInfos[info.shopID];
        }
        return info.goldCost;
    }

    #region SavePlayerDataInfo
    private void SaveSaleInfoData()
    {
        StringBuilder stringBuilder = new StringBuilder();
        int count = 0;
        int successCount = _sellPriceInfos.Count;
        foreach (KeyValuePair<int, BigNumber> pair in _sellPriceInfos)
        {
            count++;
            // Writes the three-token layout that ParseSaleInfoData reads.
            stringBuilder.AppendFormat("{0}==={1}==={2}",
            pair.Key,
            pair.Value.number,
            pair.Value.units);

            if (count < successCount)
                stringBuilder.Append("===");
        }
        UserDefault.getInstance().setStringForKey("Player_skillpoint_saleinfo_Key", stringBuilder.ToString());
    }

    private void SaveSkillpointInfoData()
    {
        StringBuilder stringBuilder = new StringBuilder();
        int count = 0;
        int successCount = _pointCounts.Count;
        foreach (KeyValuePair<SkillpointType, int> pair in _pointCounts)
        {
            count++;
            // Writes the type===count pairs that ParseSkillpointInfoData reads.
            stringBuilder.AppendFormat("{0}==={1}",
            (int)pair.Key,
            pair.Value);

            if (count < successCount)
                stringBuilder.Append("===");
        }
        UserDefault.getInstance().setStringForKey("Player_skillpoint_info_Key", stringBuilder.ToString());
    }
    #endregion
}
