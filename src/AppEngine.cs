/*
 * Singleton MonoBehaviour that starts the game: StartGameLogic loads LocalGameDataMgr before
 * ZGameDataMgr, then starts a coroutine that ticks ZGameDataMgr once per second. Pause and quit
 * events save game data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 框架引擎类
/// </summary>
public class AppEngine : CSingletonMonoBehaviour<AppEngine>
{    

    /// <summary>
    /// Static accessor that returns the same singleton Instance as a method call.
    /// </summary>
    public static AppEngine LuaInstance()
    {
        return Instance;
    }

    /// <summary>
    /// 框架初始化 
    /// </summary>
    public void StartGameLogic()
    {
        LocalGameDataMgr.InitData();
        ZGameDataMgr.InitData();
        StartCoroutine(UpdateSec());
    }

    public void OnApplicationPause(bool focus)
    {
        // Game data is saved only when the flag is true, but UserDefault is saved on every pause
        // callback.
        if (focus)
            ZGameDataMgr.SaveData();
        UserDefault.getInstance().SaveAll();
    }

    public void OnApplicationQuit()
    {
        ZGameDataMgr.SaveData();
    }

    IEnumerator UpdateSec()
    {
        // Runs for the coroutine's lifetime and stops only when this object is deactivated or
        // destroyed.
        while(true)
        {
            ZGameDataMgr.UpdateSec();
            yield return new WaitForSeconds(1);
        }
    }
}
