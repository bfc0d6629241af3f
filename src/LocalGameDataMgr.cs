/*
 * Loads local config data for each listed L manager in one fixed sequence;
 * AppEngine.StartGameLogic calls it before ZGameDataMgr.InitData.
 */
using UnityEngine;

public static class LocalGameDataMgr
{
    public static void InitData()
    {
        LBoostManager.LoadDataMgr();
        LBarrierManager.LoadDataMgr();
        LShaftManager.LoadDataMgr();
        LElevatorManager.LoadDataMgr();
        LUnits.LoadDataMgr();
        LWarehouseManager.LoadDataMgr();
        LNameManager.LoadDataMgr();
        LAchievement.LoadDataMgr();
        LSignManager.LoadDataMgr();
        LResearchManager.LoadDataMgr();
        LMineManager.LoadDataMgr();
    }
}
