/*
 * Shows one boost offered in the shop, with its duration, price, icon and, for limited boosts, a
 * purchases-so-far counter. Buying hands the item to a confirm window. BoostsShopView calls
 * RefreshLimit when a purchase event arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostShopItemView : TalroDorHelper
{
    
    public BoostItem boostData;
    public Text priceText;
    public Image icon;
    public Text duration;
    public Text limit;

    void Start()
    {
        InitView();
    }

    void InitView()
    {
        duration.text = CSharpUtils.SecondToHMS(boostData.duration);
        priceText.text = boostData.price + "";
        Texture2D texture2D = Resources.Load("Icon/icon_boost" + boostData.multiple) as Texture2D;
        Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
        icon.sprite = sprite;
        RefreshLimit();
    }

    public void RefreshLimit()
    {
        if (boostData.limit)
        {
            limit.gameObject.SetActive(true);
            // The count is stored per boost under Boost plus the id and reads 0 before the first
            // purchase; for example, with 1 bought out of 3, the Limit text is filled with 1 and
            // 3.
            int times = UserDefault.getInstance().getIntegerForKey("Boost" + boostData.boostID, 0);
            limit.text = string.Format(ConfigFileMgr.GetContentByKey("Limit"), times, boostData.limitTimes);
        }
        else
        {
            limit.gameObject.SetActive(false);
        }
    }

    public void Buy()
    {
        soundManager.SoundUIClick();
        viewManager.OpenConfirmWindow(boostData);
    }
}
