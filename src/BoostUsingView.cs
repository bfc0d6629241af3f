/*
 * Shows one active boost with a live countdown and removes itself when the countdown reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostUsingView : MonoBehaviour
{
    public Text duration;
    public Image icon;
    public BoostItem boostData;

    void Start()
    {
        InitView();
    }

    // Update is called once per frame
    void Update()
    {
        if (boostData != null)
        {
            duration.text = CSharpUtils.SecondToHMS(boostData.lastForSecond);
            // The text is written before this check, so the last frame shows the zero time. The
            // destroyed row then reads as null in BoostsView's list.
            if (boostData.lastForSecond <= 0)
            {
                GameObject.Destroy(gameObject);
            }
        }
    }

    void InitView()
    {
        Texture2D texture2D = Resources.Load("Icon/icon_boost" + boostData.multiple) as Texture2D;
        Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
        icon.sprite = sprite;
    }
}
