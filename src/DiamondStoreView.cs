/*
 * A diamond store window. Start creates one DiamondItemView under content for each purchase entry.
 * The window also offers a rewarded ad worth 20 game money and a Tapjoy offerwall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EasyMobile;

public class DiamondStoreView : TalroDorHelper
{
    public GameObject content;
    public GameObject shopItem;
    public GameObject tapjoy;

    private List<GameObject> items = new List<GameObject>();

    void Start()
    {
        IEnumerator itor = LBoostManager.GetPurchaseEnumerator();
        while (itor.MoveNext())
        {
            PurcaseInfo info = (PurcaseInfo)itor.Current;
            GameObject go = GameObject.Instantiate(shopItem);
            // info is set right after instantiation, before the item's Start runs InitView and
            // reads it.
            go.GetComponent<DiamondItemView>().info = info;
            go.transform.SetParent(content.transform);
            // SetParent keeps world scale by default, so local scale is reset to fit the layout.
            go.transform.localScale = Vector3.one;
            items.Add(go);
        }
    }

    void Update()
    {
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
        soundManager.SoundUIQuit();
    }

    public void WatchAD()
    {
        soundManager.SoundUIClick();

        GalvelioAdManager.instance.SetAdsFinishedListener(OnRewardlAdCompleted);
        GalvelioAdManager.instance.ShowRewardedAd();
    }

    public void OpenTayjoyOfferWall()
    {
        soundManager.SoundUIClick();

        GalvelioAdManager.instance.ShowTapJoyPlacement(ADLocation.AdLocation_Offerwall);
    }

    public void OnRewardlAdCompleted(AdFinishState state)
    {
        if (state == AdFinishState.ADState_RewardedAdCompleted)
        {
            // The reward is fixed at 20 and the window stays open, so another ad can be watched
            // right away.
            ZGameDataMgr._warehouseDataMgr.PlusGameMoney(20);
            viewManager.ShowPrompt(string.Format(ConfigFileMgr.GetContentByKey("GetGameMoney"), 20));
        }
    }
}
