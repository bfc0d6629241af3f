/*
 * One store entry for a diamond pack. Start fills in the price, reward and icon from info. Buy
 * starts an in-app purchase only when the purchasing service is initialized.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

public class DiamondItemView : TalroDorHelper
{
    public Text priceText;
    public Text valueText;
    public Image icon;

    public PurcaseInfo info;
    // Use this for initialization
    void Start()
    {
        InitView();
    }

    void InitView()
    {
        valueText.text = info.reward + "";
        priceText.text = "$" + info.price;
        Texture2D t2d = Resources.Load("Icon/icon_diamond_" + info.name) as Texture2D;
        Sprite sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
        icon.sprite = sprite;
    }

    public void Buy()
    {
        soundManager.SoundUIClick();
        if (InAppPurchasing.IsInitialized())
        {
            int reward = info.reward;
            // The product name is built from the reward, e.g. reward 100 buys "100Diamonds".
            // Nothing is credited here.
            InAppPurchasing.Purchase(reward + "Diamonds");
        }
        else
        {
            viewManager.ShowPrompt("No Internet");
        }
    }
}
