/*
 * Keeps the player's current barrier and stores it in UserDefault as one "id===seconds===state"
 * string. LoadDataMgr restores it, and if the barrier was Unlocking it also takes off the
 * wall-clock seconds since the stored logout time, moving to the next barrier when that time runs
 * out. UpdateSec ticks the current barrier once per call and advances it when it reaches Finish.
 */
using System.Text;
using System.Text.RegularExpressions;
using System;

public class BarrierDataManager : DataInterface
{
    /// <summary>
    /// Holds the item returned by LBarrierManager. It stays null until LoadDataMgr runs, and also
    /// stays null when the saved id has no matching item.
    /// </summary>
    private BarrierItem _curBarrier;
    public BarrierItem curBarrier
    {
        get { return _curBarrier; }
    }

    #region DataManager
    public void LoadDataMgr()
    {
        ParseBarrierData();
    }

    public void SaveDataMgr()
    {
        SaveBarrierData();
    }
    #endregion


    private void ParseBarrierData()
    {
        // Example: "3===120===1" gives barrier 3 with 120 seconds left, and the state value 1 is
        // cast to BarrierStatus.
        string barrierData = UserDefault.getInstance().getStringForKey("barrier_info");
        if (!string.IsNullOrEmpty(barrierData))
        {
            string[] dataSplitArray = Regex.Split(barrierData, "===", RegexOptions.IgnoreCase);
            int barrierID = int.Parse(dataSplitArray[0]);
            int secCount = int.Parse(dataSplitArray[1]);
            BarrierStatus state = (BarrierStatus)int.Parse(dataSplitArray[2]);

            BarrierItem barrierItem = LBarrierManager.GetBarrierItemByID(barrierID);

            if (barrierItem != null)
            {
                _curBarrier = barrierItem;
                _curBarrier.timeSecond = secCount;
                _curBarrier.ChangeState(state);

                // Only an Unlocking barrier keeps counting while the game is closed. Example: 120
                // seconds saved and a logout 200 seconds ago leave timeSecond at -80, so the
                // barrier is set to Finish and NextBarrier runs.
                if (_curBarrier.state == BarrierStatus.Unlocking)
                {
                    string outTime = UserDefault.getInstance().getStringForKey("Player_Logout_Time");
                    if (!string.IsNullOrEmpty(outTime))
                    {
                        DateTime lastOutDate = Convert.ToDateTime(outTime);
                        TimeSpan span = DateTime.Now - lastOutDate;
                        // A logout time later than now gives a negative span, which is ignored
                        // rather than adding time.
                        if (span.TotalSeconds > 0)
                            barrierItem.timeSecond -= (int)span.TotalSeconds;
                        if (barrierItem.timeSecond <= 0)
                        {
                            _curBarrier.ChangeState(BarrierStatus.Finish);
                            NextBarrier();
                        }
                    }
                }
            }
            else
            {
                UnityEngine.Debug.LogError("barrier数据错误");
            }
        }
        else
        {
            // With nothing saved, play starts from barrier id 1.
            _curBarrier = LBarrierManager.GetBarrierItemByID(1);
        }
    }

    private void NextBarrier()
    {
        // Looks up id + 1 and copies it into the current item. Past the last barrier no item is
        // found and the current one stays as it is.
        BarrierItem barrierItem = LBarrierManager.GetBarrierItemByID(_curBarrier.id + 1);
        if (barrierItem != null)
        {
            _curBarrier.Copy(barrierItem);
        }
    }

    #region SaveData
    private void SaveBarrierData()
    {
        StringBuilder stringBuilder = new StringBuilder();
        // The field order must match the indexes that ParseBarrierData reads.
        stringBuilder.AppendFormat("{0}==={1}==={2}", _curBarrier.id, _curBarrier.timeSecond, (int)_curBarrier.state);
        UserDefault.getInstance().setStringForKey("barrier_info", stringBuilder.ToString());
    }
    #endregion

    public void UpdateSec()
    {
        if (_curBarrier != null)
        {
            _curBarrier.UpdateSec();
            // The item's own UpdateSec is what can set Finish, and this check moves play on to the
            // next barrier as soon as that happens.
            if (_curBarrier.state == BarrierStatus.Finish)
            {
                NextBarrier();
            }
        }
    }
}
