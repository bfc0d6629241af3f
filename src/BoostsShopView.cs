/*
 * Builds the boost shop once, in Start. It puts one BoostShopItemView per LBoostManager entry into
 * content1 and one SkillpointShopItemView per skill-point entry into content2. It then stacks the
 * banner and content2 under content1 and sizes the scroll content. While enabled, it listens for
 * boost purchases and refreshes the limit counter of the bought item.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoostsShopView : TalroDorHelper
{
    public GameObject content;

    public GameObject content1;
    public GameObject shopItem;

    public GameObject banner;
    public GameObject content2;
    public GameObject skillpointItem;

    List<GameObject> bootsItems = new List<GameObject>();
    List<GameObject> skillPointItems = new List<GameObject>();

    void Start()
    {
        InitBoostItems();
        InitSkillPointItems();
        // Layout needs a frame to compute the sizes of content1 and content2, so positioning runs
        // in a coroutine that waits one frame.
        StartCoroutine(InitAdjustPosAndContentSize());
    }

    void InitBoostItems()
    {
        IEnumerator enumerator = LBoostManager.GetEnumerator();
        while (enumerator.MoveNext())
        {
            BoostItem item = (BoostItem)(enumerator.Current);
            GameObject clone = GameObject.Instantiate(shopItem);
            clone.GetComponent<BoostShopItemView>().boostData = item;
            clone.transform.SetParent(content1.transform);
            // SetParent keeps world space here, so the scale is reset to one after parenting.
            clone.transform.localScale = Vector3.one;
            bootsItems.Add(clone);
        }
    }

    IEnumerator InitAdjustPosAndContentSize()
    {
        yield return null;

        Vector2 content1Size = content1.GetComponent<RectTransform>().sizeDelta;
        // Example: if content1 is 600 high, the banner goes to y = -720 and content2 to y = -820;
        // with content2 at 300 high, the scroll content becomes 220 + 600 + 300 = 1120 high.
        banner.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -120f - content1Size.y);
        content2.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -220f - content1Size.y);
        Vector2 content2Size = content2.GetComponent<RectTransform>().sizeDelta;

        content.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 220f + content1Size.y + content2Size.y);
    }

    void InitSkillPointItems()
    {
        IEnumerator enumerator = LResearchManager.GetSkillpointEnumerator();
        while (enumerator.MoveNext())
        {
            SkillShopItem info = (SkillShopItem)(enumerator.Current);
            GameObject clone = GameObject.Instantiate(skillpointItem);
            clone.GetComponent<SkillpointShopItemView>().info = info;
            clone.transform.SetParent(content2.transform);
            clone.transform.localScale = Vector3.one;
            skillPointItems.Add(clone);
        }
    }

    void OnEnable()
    {
        // The handler is added on enable and removed on disable, so purchases made while the shop
        // is hidden do not touch its items.
        ZGameDataMgr._boostMgr.buyBoost += RefreshLimit;
    }

    void OnDisable()
    {
        ZGameDataMgr._boostMgr.buyBoost -= RefreshLimit;
    }

    void RefreshLimit(BoostItem item)
    {
        foreach (GameObject obj in bootsItems)
        {
            // Only the first item with the bought id is refreshed.
            if (obj.GetComponent<BoostShopItemView>().boostData.boostID == item.boostID)
            {
                obj.GetComponent<BoostShopItemView>().RefreshLimit();
                return;
            }
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
        soundManager.SoundUIQuit();
    }
}
