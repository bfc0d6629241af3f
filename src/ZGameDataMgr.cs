/*
 * Static hub for the game's data managers, plus login, install and offline timestamps kept in
 * UserDefault. InitData builds and loads each manager, then counts a daily login and records the
 * install time; UpdateSec and SaveData fan out to the managers. Offline time is tracked per mine
 * type: SaveLogoutTime stamps a logout, GetOfflineSecTime folds elapsed time into a capped running
 * total, and GetOfflineRewardSuc clears both.
 */
using System;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;


public static class ZGameDataMgr{
	//加载数据
	public static ShaftDataMgr _shaftDataMgr;
	public static SignRewardMgr _signRewardMgr;
	public static WarehouseDataMgr _warehouseDataMgr;
	public static ElevatorDataMgr _elevatorDataMgr;
	public static BoostMgr _boostMgr;
	public static AchievementMgr _achievementMgr;
	public static BarrierDataManager _barrierMgr;
	public static ResearchDataMgr _researchMgr;

	private static string installTime;
	public static void InitData(){
	        _researchMgr = new ResearchDataMgr();
	        _researchMgr.LoadDataMgr();
	        
		_achievementMgr = new AchievementMgr ();
		_achievementMgr.LoadDataMgr ();
		
		_shaftDataMgr = new ShaftDataMgr();
		_shaftDataMgr.LoadDataMgr();

		_signRewardMgr = new SignRewardMgr ();
		_signRewardMgr.LoadDataMgr ();

		_warehouseDataMgr = new WarehouseDataMgr();
		_warehouseDataMgr.LoadDataMgr();

		_elevatorDataMgr = new ElevatorDataMgr ();
		_elevatorDataMgr.LoadDataMgr ();

		_boostMgr = new BoostMgr ();
		_boostMgr.LoadDataMgr ();

		_barrierMgr = new BarrierDataManager ();
		_barrierMgr.LoadDataMgr ();

		// Must follow the AchievementMgr setup, because LoginGame reports through _achievementMgr.
		LoginGame ();


		// Fills installTime, which IsLonger parses, so IsLonger relies on InitData having run.
		InstallTime ();

	}

	/// <summary>
	/// Ticks only the five time-driven managers; the sign reward, achievement and research managers
	/// are not advanced here.
	/// </summary>
	public static void UpdateSec(){
		_shaftDataMgr.UpdateSec ();
		_elevatorDataMgr.UpdateSec ();
		_warehouseDataMgr.UpdateSec ();
		_boostMgr.UpdateSec ();
		_barrierMgr.UpdateSec ();
	}

	public static void SaveData(){
		_shaftDataMgr.SaveDataMgr ();
		_signRewardMgr.SaveDataMgr ();
		_warehouseDataMgr.SaveDataMgr ();
		_elevatorDataMgr.SaveDataMgr ();
		_boostMgr.SaveDataMgr ();
		_achievementMgr.SaveDataMgr ();
		_barrierMgr.SaveDataMgr ();
		_researchMgr.SaveDataMgr();
		SaveLevelTime();
		// Runs after every manager and the logout stamp have set their keys.
		UserDefault.getInstance ().SaveAll ();
	}

	public static BigNumber GetMinerSpeed(){
		return new BigNumber ();
	}

	public static BigNumber GetPlayerCoin(){
		return new BigNumber();
	}

	public static BigNumber GetPlayerMoney(){
		return new BigNumber();
	}

	public static BigNumber GetOfflineEarn(){
		return new BigNumber();
	}

	//获取玩家安装APP时间
	private static void InstallTime(){
		installTime = UserDefault.getInstance ().getStringForKey ("Player_Install_Time");
		if (string.IsNullOrEmpty (installTime)) {
			// First launch with no stored value records the current local time as text in the
			// current culture's format.
			installTime = System.DateTime.Now.ToString ();
			UserDefault.getInstance ().setStringForKey ("Player_Install_Time" , System.DateTime.Now.ToString ());
		}
	}

	//安装后是否已经过指定秒数
	public static bool IsLonger(int sec){
		DateTime oldtime = System.Convert.ToDateTime (installTime);
		// True once at least sec seconds have passed since install; e.g. sec 60 is true from the
		// 60th second on.
		if ((System.DateTime.Now - oldtime).TotalSeconds >= sec) {
			return true;
		}
		return false;
	}


	#region 玩家登陆判断得经验

	public static void LoginGame(){
		//判断今天是否第一次登陆
		string lastLoginTime = UserDefault.getInstance ().getStringForKey("Player_Login_Time");
		
		DateTime now = DateTime.Now;
		
		if (!string.IsNullOrEmpty(lastLoginTime)){
			DateTime saveTime = Convert.ToDateTime(lastLoginTime);
			// A later year, or a later day of the same year, counts as a new day; e.g. saved day
			// 40 with now day 41 adds one login, while a second launch on day 41 adds none.
			if(now.Year > saveTime.Year || now.DayOfYear > saveTime.DayOfYear)
			{
				// The stamp is refreshed only on a new day, so it keeps the first login of that
				// day.
				UserDefault.getInstance().setStringForKey ("Player_Login_Time", now.ToString());

				_achievementMgr.CompleteAchievement(AchievementType.LOGIN_COUNT, 1);
			}
		}
		else {
			UserDefault.getInstance().setStringForKey ("Player_Login_Time", System.DateTime.Now.ToString());
			_achievementMgr.CompleteAchievement(AchievementType.LOGIN_COUNT, 1);
		}
	
	}

	#endregion


	#region 离线时间
	
	public static int GetOfflineSecTime(MineType mineType){
		int mType = (int)mineType;
		int sumOffSec = UserDefault.getInstance().getIntegerForKey("Player_Offline_Sec"+mType);
		
		string logoutTime = UserDefault.getInstance().getStringForKey("Player_Logout_Time"+mType);
		
		if (!string.IsNullOrEmpty(logoutTime))
		{
			DateTime oldtime = Convert.ToDateTime(logoutTime);
			
			TimeSpan ts = DateTime.Now - oldtime;
			
			if (ts.TotalSeconds > 0)
			{
				int thisOffSec = (int)(ts.TotalSeconds) + sumOffSec;
				// Caps the running total at three days, 259200 seconds; e.g. a stored 100 plus
				// 3600 elapsed saves 3700.
				thisOffSec = Mathf.Min(thisOffSec, 60 * 60 * 24 *3);
				
				UserDefault.getInstance().setIntegerForKey("Player_Offline_Sec"+mType, thisOffSec);
				// Deleting the logout stamp keeps the same interval from being added again on the
				// next call.
				UserDefault.getInstance().DeleteKey("Player_Logout_Time"+ mType);

				return thisOffSec;
			}
			else {
				return sumOffSec;
			}
		}
		else {
			return sumOffSec;
		}
	}

	public static void SaveLogoutTime(MineType mineType)
	{
		DateTime now = DateTime.Now;
		string timeC = now.ToString();
		
		UserDefault.getInstance().setStringForKey("Player_Logout_Time" + (int)mineType, timeC);
	}

	public static bool EnableShowLoginReward(MineType mineType){
		int mType = (int)mineType;
		int sumOffSec = UserDefault.getInstance().getIntegerForKey("Player_Offline_Sec"+mType);
		
		string logoutTime = UserDefault.getInstance().getStringForKey("Player_Logout_Time"+mType);
		
		if (!string.IsNullOrEmpty(logoutTime))
		{
			DateTime oldtime = Convert.ToDateTime(logoutTime);
			
			TimeSpan ts = DateTime.Now - oldtime;
			
			// Read-only check: true when stored plus elapsed seconds exceed 15, with no cap
			// applied and nothing written.
			if (ts.TotalSeconds + sumOffSec > 15)
			{
				return true;
			}
			return false;
		}
		else {
			return false;
		}
	}

	public static void GetOfflineRewardSuc(MineType mineType){
		UserDefault.getInstance().setIntegerForKey("Player_Offline_Sec"+(int)mineType, 0);
		UserDefault.getInstance().DeleteKey("Player_Logout_Time" + (int)mineType);
	}
	
	#endregion
	
	#region 角色登出时间
	
	public static void SaveLevelTime() {
		DateTime now = DateTime.Now;
		string timeC = now.ToString();
		
		// Uses the key with no mine-type suffix, separate from the per-mine stamps read above.
		UserDefault.getInstance().setStringForKey("Player_Logout_Time", timeC);
	}
	#endregion

}
