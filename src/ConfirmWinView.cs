/*
 * A confirmation popup for buying the boost item in boostData with game money. Opening it fills in
 * the price, the effect text and the icon. Yes spends the price only when the boost manager
 * accepts the purchase.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmWinView : TalroDorHelper
{
    public BoostItem boostData;

    public Text infoText;
    public Text valueText;
    public Image icon;

    // Use this for initialization
    void OnEnable()
    {
        valueText.text = boostData.price + "?";
        infoText.text = string.Format(ConfigFileMgr.GetContentByKey("BoostEffect"), boostData.multiple, CSharpUtils.SecondToHMS(boostData.duration));

        // The icon name comes from the multiplier, e.g. multiple 2 loads Icon/icon_boost2.
        Texture2D t2d = Resources.Load("Icon/icon_boost"+ boostData.multiple) as Texture2D;
        Sprite sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
        icon.sprite = sprite;
    }

    public void Close()
    {
        soundManager.SoundUIQuit();
        this.gameObject.SetActive(false);
    }

    public void Yes()
    {
        soundManager.SoundUIQuit();
        // Money is checked before BuyBoostItem and spent only after it succeeds, so a refused
        // purchase costs nothing. A refusal leaves the popup open, while too little money closes
        // it.
        if (ZGameDataMgr._warehouseDataMgr.gameMoney >= boostData.price)
        {
            if (ZGameDataMgr._boostMgr.BuyBoostItem(boostData.boostID))
            {
                ZGameDataMgr._warehouseDataMgr.MinusGameMoney(boostData.price);
                viewManager.ShowPrompt(string.Format(ConfigFileMgr.GetContentByKey("GainBoost"), boostData.multiple));
            }
            else //no times
            {
                viewManager.ShowPrompt(ConfigFileMgr.GetContentByKey("NoEnoughTimes"));
            }
        }
        else
        {
            viewManager.ShowPrompt(ConfigFileMgr.GetContentByKey("NoEnoughMoney"));
            this.gameObject.SetActive(false);
        }
    }
}
