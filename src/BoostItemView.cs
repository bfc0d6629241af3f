/*
 * Shows one owned boost with its remaining use count, duration and icon, and lets the player spend
 * one use.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostItemView : TalroDorHelper
{
    public BoostItem boostData;
    public Text left;
    public Text duration;
    public Image icon;

    void Start()
    {
        InitView();
    }

    void Update()
    {
        
    }
    
    void InitView()
    {
        left.text = string.Format(ConfigFileMgr.GetContentByKey("UseLeft"), boostData.count);
        duration.text = CSharpUtils.SecondToHMS(boostData.duration);
        // The icon path ends with the boost multiple; for example, multiple 2 loads
        // Icon/icon_boost2. The sprite is cut from the whole texture with a centred pivot.
        Texture2D texture2D = Resources.Load("Icon/icon_boost" + boostData.multiple) as Texture2D;
        Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
        icon.sprite = sprite;
    }

    public void Use()
    {
        soundManager.SoundUIClick();
        if (ZGameDataMgr._boostMgr.UseBoostItem(boostData.boostID))
        {
            // count is read again after a successful use; at zero the row removes itself,
            // otherwise only the counter text is redrawn.
            if (boostData.count < 1)
            {
                GameObject.Destroy(gameObject);
            }
            else
            {
                left.text = string.Format(ConfigFileMgr.GetContentByKey("UseLeft"), boostData.count);
            }
        }
    }
}
