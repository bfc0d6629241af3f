/*
 * Defines a flat set of compile-time string constants with no state and no methods, so nothing
 * needs to be called or set up before use. Each value is exactly the text after the Locaize_
 * prefix in the member's own name, which lets code name a key through a checked identifier instead
 * of a repeated literal. Because the members are const, their values are copied into every calling
 * assembly at compile time, so changing a value only reaches callers once they are rebuilt.
 */
using UnityEngine;

namespace EasyMobile
{
    /// <summary>
    /// Being static, the class cannot be instantiated or inherited; members are reached as
    /// EM_LocalizeConstants.Locaize_Name. Declaration order carries no meaning, so a new key can go
    /// anywhere, but each member name must be unique within the class or the build fails.
    /// </summary>
    public static class EM_LocalizeConstants
    {
        /// <summary>
        /// Every value mirrors its member name minus the prefix, for example Locaize_Last holds
        /// "Last". Two members with different names may still hold the same value without any
        /// compile error, so keeping the name and value paired is the only guard against two names
        /// silently sharing one key.
        /// </summary>
        public const string Locaize_Last = "Last";
        public const string Locaize_ManagerName = "ManagerName";
        public const string Locaize_EffectDes3 = "EffectDes3";
        /// <summary>
        /// Seven Time keys (TimeS, TimeM, TimeH, TimeD, TimeMS, TimeHMS, TimeDHMS) are spread
        /// through the class rather than grouped, so search for the Time prefix before adding
        /// another one.
        /// </summary>
        public const string Locaize_TimeS = "TimeS";
        public const string Locaize_Medium = "Medium";
        public const string Locaize_UnlockNewShaft = "UnlockNewShaft";
        public const string Locaize_NoEnoughTimes = "NoEnoughTimes";
        public const string Locaize_NoVideoDes = "NoVideoDes";
        public const string Locaize_EffectDuration = "EffectDuration";
        public const string Locaize_DayValue = "DayValue";
        public const string Locaize_TimeHMS = "TimeHMS";
        /// <summary>
        /// The Guide keys run Guide01 to Guide10 with a two-digit, zero-padded number. Text built
        /// as "Guide" plus 1 gives "Guide1", which matches no member here; the index must be
        /// formatted with two digits to reach Guide01.
        /// </summary>
        public const string Locaize_Guide10 = "Guide10";
        public const string Locaize_ConfirmPurchase = "ConfirmPurchase";
        public const string Locaize_UseBuff = "UseBuff";
        public const string Locaize_BuyFor = "BuyFor";
        public const string Locaize_TimeDHMS = "TimeDHMS";
        public const string Locaize_Collect = "Collect";
        public const string Locaize_RemoveBarrier = "RemoveBarrier";
        public const string Locaize_GetDouble = "GetDouble";
        public const string Locaize_ElevatorLevel = "ElevatorLevel";
        public const string Locaize_AssignedManager = "AssignedManager";
        public const string Locaize_GainBoost = "GainBoost";
        public const string Locaize_MineshaftsExtraction = "MineshaftsExtraction";
        public const string Locaize_WarehouseManager = "WarehouseManager";
        /// <summary>
        /// UpgradePro1 to UpgradePro11 are unpadded, unlike the Guide keys. Appending an index
        /// directly, as "UpgradePro" plus 3, gives "UpgradePro3", which matches a member, while
        /// zero-padding it would not.
        /// </summary>
        public const string Locaize_UpgradePro11 = "UpgradePro11";
        /// <summary>
        /// The AchievementDes keys form a complete run from 101 to 113, thirteen members in all,
        /// declared out of numeric order.
        /// </summary>
        public const string Locaize_AchievementDes112 = "AchievementDes112";
        public const string Locaize_AchievementDes104 = "AchievementDes104";
        public const string Locaize_ClearTimeDes = "ClearTimeDes";
        public const string Locaize_Upgrade = "Upgrade";
        public const string Locaize_AchievementDes105 = "AchievementDes105";
        public const string Locaize_MineOverview = "MineOverview";
        public const string Locaize_AchievementDes107 = "AchievementDes107";
        public const string Locaize_AchievementDes106 = "AchievementDes106";
        public const string Locaize_AchievementDes101 = "AchievementDes101";
        public const string Locaize_NoManager = "NoManager";
        public const string Locaize_AchievementDes103 = "AchievementDes103";
        public const string Locaize_AchievementDes102 = "AchievementDes102";
        public const string Locaize_WarehouseTransportation = "WarehouseTransportation";
        public const string Locaize_ElevatorManager = "ElevatorManager";
        public const string Locaize_ShaftLevel = "ShaftLevel";
        public const string Locaize_LevelUpX = "LevelUpX";
        public const string Locaize_AchievementTitle = "AchievementTitle";
        public const string Locaize_ADBoostTitle = "ADBoostTitle";
        public const string Locaize_Boost = "Boost";
        public const string Locaize_Remaining = "Remaining";
        public const string Locaize_Limit = "Limit";
        public const string Locaize_ElevatorTransportation = "ElevatorTransportation";
        public const string Locaize_UseLeft = "UseLeft";
        /// <summary>
        /// SellFor50 and SellFor100 are two separate keys with the number fixed in the text, so a
        /// new amount needs its own member rather than a changed argument.
        /// </summary>
        public const string Locaize_SellFor50 = "SellFor50";
        public const string Locaize_Sign = "Sign";
        public const string Locaize_Shop = "Shop";
        public const string Locaize_LoginSign = "LoginSign";
        public const string Locaize_BoostEffect = "BoostEffect";
        public const string Locaize_EffectDes2 = "EffectDes2";
        public const string Locaize_Unassign = "Unassign";
        public const string Locaize_MaxLevel = "MaxLevel";
        public const string Locaize_NoVideo = "NoVideo";
        public const string Locaize_Junior = "Junior";
        public const string Locaize_GetGameMoney = "GetGameMoney";
        public const string Locaize_UpgradePro10 = "UpgradePro10";
        public const string Locaize_AchievementGet = "AchievementGet";
        public const string Locaize_Guide05 = "Guide05";
        public const string Locaize_ADBoostDec = "ADBoostDec";
        public const string Locaize_Guide09 = "Guide09";
        public const string Locaize_CollectX2 = "CollectX2";
        public const string Locaize_WatchAD = "WatchAD";
        public const string Locaize_SuperCash = "SuperCash";
        public const string Locaize_Managers = "Managers";
        public const string Locaize_NoEnoughMoney = "NoEnoughMoney";
        public const string Locaize_Yes = "Yes";
        public const string Locaize_AchievementDes108 = "AchievementDes108";
        public const string Locaize_EffectDes4 = "EffectDes4";
        public const string Locaize_Guide02 = "Guide02";
        public const string Locaize_Guide03 = "Guide03";
        public const string Locaize_Guide01 = "Guide01";
        public const string Locaize_Guide06 = "Guide06";
        public const string Locaize_Guide07 = "Guide07";
        public const string Locaize_Guide04 = "Guide04";
        public const string Locaize_Level = "Level";
        public const string Locaize_Guide08 = "Guide08";
        public const string Locaize_SellFor100 = "SellFor100";
        public const string Locaize_AchievementDes113 = "AchievementDes113";
        public const string Locaize_Inventory = "Inventory";
        public const string Locaize_AchievementDes111 = "AchievementDes111";
        public const string Locaize_Senior = "Senior";
        public const string Locaize_HireManager = "HireManager";
        public const string Locaize_TimeMS = "TimeMS";
        public const string Locaize_EffectDes1 = "EffectDes1";
        public const string Locaize_AchievementDes110 = "AchievementDes110";
        public const string Locaize_WarehouseLevel = "WarehouseLevel";
        public const string Locaize_TimeH = "TimeH";
        public const string Locaize_ShaftManager = "ShaftManager";
        public const string Locaize_Boosts = "Boosts";
        public const string Locaize_Max = "Max";
        public const string Locaize_ReadyIn = "ReadyIn";
        public const string Locaize_TimeD = "TimeD";
        public const string Locaize_GetGameCoin = "GetGameCoin";
        public const string Locaize_IdleDes = "IdleDes";
        public const string Locaize_Free = "Free";
        public const string Locaize_ClearTime = "ClearTime";
        public const string Locaize_Effect = "Effect";
        public const string Locaize_TimeM = "TimeM";
        public const string Locaize_OfflineTitle = "OfflineTitle";
        public const string Locaize_SellDes = "SellDes";
        public const string Locaize_BoostsShop = "BoostsShop";
        public const string Locaize_DialTitle = "DialTitle";
        public const string Locaize_UpgradePro9 = "UpgradePro9";
        public const string Locaize_UpgradePro8 = "UpgradePro8";
        public const string Locaize_SellManager = "SellManager";
        /// <summary>
        /// The extra space before the equals sign has no effect; the value is "NextBoost", matching
        /// the pattern of the other members.
        /// </summary>
        public const string Locaize_NextBoost  = "NextBoost";
        public const string Locaize_UpgradePro5 = "UpgradePro5";
        public const string Locaize_UpgradePro4 = "UpgradePro4";
        public const string Locaize_UpgradePro7 = "UpgradePro7";
        public const string Locaize_UpgradePro6 = "UpgradePro6";
        public const string Locaize_UpgradePro1 = "UpgradePro1";
        public const string Locaize_AchievementDes109 = "AchievementDes109";
        public const string Locaize_UpgradePro3 = "UpgradePro3";
        public const string Locaize_UpgradePro2 = "UpgradePro2";
        public const string Locaize_Open = "Open";
        /// <summary>
        /// Assign and the earlier Unassign are distinct keys. String equality in C# compares exact
        /// text by default, so any text these values are matched against must agree in case and
        /// spelling character for character.
        /// </summary>
        public const string Locaize_Assign = "Assign";
    }
}
