/*
 * Sets up rewarded video ads from a persistent singleton, but only when the system language is
 * Chinese. On iOS it also builds the native bridge, initializes it with the inspector settings and
 * requests a first video. The static API methods all go through one shared static bridge, which
 * stays null elsewhere, so those methods then do nothing. The load-success callback sets
 * isBUAdRewardedReady and ShowRewardedAd clears it, so each loaded ad is shown once. Failed loads
 * retry after a delay, while close and finish events are forwarded to GalvelioAdManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class BUAdManager : MonoBehaviour
{
    [Header("App Key，必填")]
    public string appkey = "";			
    [Header("Slot ID，必填")]
    public string slotid = "";			
  
    [Header("BUSDK是否Debug，默认关闭")]                                           
    public bool isDebug = false ;   
    [Header("是否显示下载横幅，默认开启")]                                                                                                	
    public bool isShowDLBar = true ;      			
    [Header("是否为付费应用，默认关闭")]                                            
    public bool isPaidApp = false ;      	

    [Header("加载失败后几秒自动重新加载")]
	public float autoLoadSecond = 3.0f ;

    private static BUAdIOS buadSdk ;


    public static bool isChineseVersion ;
    public static bool isBUAdRewardedReady ;

    public static BUAdManager Instance { get; private set; }

    private void Awake()
    {
        // Keeping the object across scene loads keeps Instance valid and leaves a target in place
        // for the callback methods below.
        DontDestroyOnLoad(this);

        Instance = this ;
        
        // The language decides whether anything else runs, so it is read first; on non-Chinese
        // systems buadSdk stays null.
        ReadLanguage();

        if (!isChineseVersion) // 国外不加载头条sdk
        {
            return ;
        }

        // Stray whitespace pasted into the inspector fields is removed before the values reach
        // native init.
        ReplaceData();

        if (Application.platform == RuntimePlatform.IPhonePlayer ){
            BUAdParam param = new BUAdParam {
                _appkey = appkey,
                _slotid = slotid,
                _debug = isDebug,
                _isShowDLBar = isShowDLBar,
                _isPaidApp = isPaidApp
            };
            // The bridge is static, so it is built once; a later Awake reuses it and initializes
            // it again.
            if(buadSdk == null)
                buadSdk = new BUAdIOS ();
            buadSdk.InitBUAdSDK (ref param);
            // A video is requested right after init so one can be ready before the first show.
            LoadVideo();
        }
       
    }
    
    private static void ReadLanguage()
    {
        // Only Chinese and ChineseSimplified count, so ChineseTraditional sets false.
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            isChineseVersion = true;
        }
        else
        {
            isChineseVersion = false;
        }
    }
    
    private void ReplaceData()
    {
        appkey = appkey.Trim();
        slotid = slotid.Trim();
    }



#region 接口

    public static void SetUserID(string name)
    {
        if (Instance == null)
        {
            Debug.LogError ("buad not Instance");
            return ; 
        }

        // The SDK is created only on iOS with a Chinese system language.
        if (buadSdk == null) return ;

        buadSdk.SetUserID (name);
        LoadVideo ();
    }

    public static void LoadRewardedAd()
    {
        // An ad already loaded and not yet shown makes a new request unnecessary.
        if(isBUAdRewardedReady) return ;

        if (!isChineseVersion) // 国外不加载头条sdk
        {
            return ;
        }

        LoadVideo ();
    }


    public static void ShowRewardedAd()
    {
        if (Instance == null)
        {
            Debug.LogError ("buad not Instance");
            return ; 
        }

        // The flag only becomes true after OnRewardedVideoVerifySuccess's sibling
        // OnRewardedVideoLoadSuccess fires.
        if(!isBUAdRewardedReady) {
            return ;
        }

        // Clearing the flag before showing makes a repeat call return early until another load
        // succeeds.
        isBUAdRewardedReady = false;
        
        buadSdk.ShowRewardedAd ();

    }

    private static void LoadVideo()
    {
        if (Instance == null)
        {
            Debug.LogError ("buad not Instance");
            return ;
        }

        if (buadSdk == null) return ;
        buadSdk.LoadRewardedAd ();
    }

    /// <summary>
    /// This waits autoLoadSecond (3 s by default), then goes through LoadRewardedAd, so the
    /// readiness and language checks apply again.
    /// </summary>
    IEnumerator DelayToLoadVideo()
	{
		yield return new WaitForSeconds(autoLoadSecond);

        LoadRewardedAd();
	}
    
#endregion

#region 回调事件

    public void OnRewardedDataLoadSuccess(string value)
    {
        Debug.Log("Unity OnRewardedDataLoadSuccess:"+value);
        
    }

	public void OnRewardedDataLoadFailed(string value)
	{
        Debug.Log("Unity OnRewardedDataLoadFailed:"+value);

        // Each failure starts its own coroutine, so two quick failures schedule two delayed
        // retries.
        StartCoroutine(DelayToLoadVideo());
        
	}

    public void OnRewardedVideoLoadSuccess(string value)
	{
        Debug.Log("Unity OnRewardedVideoLoadSuccess:"+value);

        isBUAdRewardedReady = true;
        
	}

    public void OnRewardedVideoWillVisible(string value)
    {
        Debug.Log("Unity OnRewardedVideoWillVisible:"+value);
        
    }

    public void OnRewardedVideoDidClose(string value)
    {
        Debug.Log("Unity OnRewardedVideoDidClose:"+value);
        
// Closing the video is reported to the shared ad manager.
EasyMobile.GalvelioAdManager.instance.OnRewardedAdClosed();
    }

    public void OnRewardedVideoDidClick(string value)
    {
        Debug.Log("Unity OnRewardedVideoDidClick:"+value);
        
    }
    public void OnRewardedVideoDidPlayFinish(string value)
    {
        Debug.Log("Unity OnRewardedVideoDidPlayFinish:"+value);
        
// Finishing playback counts as a completed reward, reported with network None and location
// Default.
EasyMobile.GalvelioAdManager.instance.OnRewardedAdCompleted(EasyMobile.RewardedAdNetwork.None, EasyMobile.AdLocation.Default);
    }

    public void OnRewardedVideoDidPlayError(string value)
    {
        Debug.Log("Unity OnRewardedVideoDidPlayError:"+value);

        
    }
    public void OnRewardedVideoVerifySuccess(string value)
    {
        Debug.Log("Unity OnRewardedVideoVerifySuccess:"+value);
    }

    public void OnRewardedVideoVerifyFailed(string value)
    {
        Debug.Log("Unity OnRewardedVideoVerifyFailed:"+value);
    }

#endregion
}
