/*
 * Tracks a seven-day sign-in cycle: the current reward day and whether it has been claimed, stored
 * under two UserDefault keys. LoadDataMgr moves to the next day on a new calendar day, but only
 * after a claim; Sign marks the claim.
 */
using System;

public class SignRewardMgr : DataInterface {

    #region 每日签到

    private int _loginDay = 1; 
    public int loginDay
    {
        get {
            return _loginDay;
        }
    }

    private bool _signed = false; 
    public bool signed
    {
        get
        {
            return _signed; 
        }
    }
    #endregion

    public void LoadDataMgr()
    {
        _loginDay = UserDefault.getInstance().getIntegerForKey("Player_Sign_Reward", 1);
        _signed = UserDefault.getInstance().getBoolForKey("Player_Sign_Reward_Flag"); 

        if (_signed)
        {
            string time = UserDefault.getInstance().getStringForKey("Player_Login_Time");
            if (!string.IsNullOrEmpty(time))
            {
                DateTime oldTime = Convert.ToDateTime(time);
                DateTime curTime = DateTime.Now;

                // A later year or a later day of the year counts as a new day. For example, day 7
                // claimed yesterday becomes 8, which wraps to 1, and the claim flag is cleared. An
                // unclaimed day stays where it is however many days pass.
                if ((curTime.Year > oldTime.Year || curTime.DayOfYear > oldTime.DayOfYear))
                {
                    _loginDay++;
                    if (_loginDay > 7)
                        _loginDay = 1;
                    _signed = false;
                }
            }
        }
    }

    public void SaveDataMgr()
    {
        UserDefault.getInstance().setIntegerForKey("Player_Sign_Reward", _loginDay);
        UserDefault.getInstance().setBoolForKey("Player_Sign_Reward_Flag", _signed);
    }

    public void Sign()
    {
        _signed = true; 
    }
}
