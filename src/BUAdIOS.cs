/*
 * Passes ad SDK settings from Unity to native iOS code, only on the iPhone player. InitBUAdSDK
 * copies a BUAdParam struct into unmanaged memory and hands that pointer to the native init
 * function.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class BUAdIOS : MonoBehaviour
{

    [DllImport("__Internal")]
    private static extern void initBUAdSDKWithParam(System.IntPtr ptr);

    [DllImport("__Internal")]
    private static extern void setUserID(string userid);

    [DllImport("__Internal")]
    private static extern void loadRewardedAd();

    [DllImport("__Internal")]
    private static extern void showRewardedAd();


    public void InitBUAdSDK(ref BUAdParam _param)
    {

        Debug.Log("BUAdSDK_IOS_Init");

        if(Application.platform != RuntimePlatform.IPhonePlayer ){

            return;
        }

        // The block is sized to the struct's marshaled layout, and false is passed because the new
        // block holds no old content to free.
        System.IntPtr _ptr = Marshal.AllocHGlobal(Marshal.SizeOf(_param));
        Marshal.StructureToPtr(_param, _ptr, false);
        initBUAdSDKWithParam(_ptr);
    }

    public void SetUserID(string _name)
    {
    }

    public void LoadRewardedAd()
    {
    }

    public void ShowRewardedAd()
    {
    }

}
