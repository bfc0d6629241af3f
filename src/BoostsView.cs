/*
 * Lists owned boosts in content and active boosts in usingContent. On enable it subscribes to the
 * boost manager's use and buy events and rebuilds both lists from the manager; after that, each
 * event appends one row. On disable it unsubscribes and destroys every row. Each added row also
 * starts a resize of the scroll area one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoostsView : TalroDorHelper
{
    public GameObject item;
    public GameObject usingItem;
    public GameObject content;
    public GameObject usingContent;
    public GameObject scrollContet;

    List<GameObject> items = new List<GameObject>();
    List<GameObject> usingItems = new List<GameObject>();

    void OnEnable()
    {
        ZGameDataMgr._boostMgr.useBoost += UsingBoost;
        ZGameDataMgr._boostMgr.buyBoost += BuyANewBoost;
        RefreshView();
    }

    void OnDisable()
    {
        ZGameDataMgr._boostMgr.useBoost -= UsingBoost;
        ZGameDataMgr._boostMgr.buyBoost -= BuyANewBoost;
        DestoryAllItems();
    }

    void DestoryAllItems()
    {
        foreach (GameObject obj in items)
        {
            GameObject.Destroy(obj);
        }
        items.Clear();

        foreach (GameObject obj in usingItems)
        {
            // Active rows destroy themselves when their time runs out, and Unity reports such
            // objects as null, so they are skipped here.
            if (obj != null)
            {
                GameObject.Destroy(obj);
            }
        }
        usingItems.Clear();
    }

    void RefreshView()
    {
        // Clearing first keeps RefreshView from doubling rows when rows already exist.
        DestoryAllItems();

        foreach (BoostItem boostItem in ZGameDataMgr._boostMgr.boostItems.Values)
        {
            BuyANewBoost(boostItem);
        }

        foreach (BoostItem boostItem in ZGameDataMgr._boostMgr.boostsUsing)
        {
            UsingBoost(boostItem);
        }
    }

    void UsingBoost(BoostItem newBoost)
    {
        GameObject clone = GameObject.Instantiate(usingItem);
        clone.GetComponent<BoostUsingView>().boostData = newBoost;
        clone.transform.SetParent(usingContent.transform);
        clone.transform.localScale = Vector3.one;
        usingItems.Add(clone);
        // Several rows added in the same frame each start this coroutine, and all of them read the
        // same final height.
        StartCoroutine(ResetHieght());
    }

    void BuyANewBoost(BoostItem newBoost)
    {
        GameObject clone = GameObject.Instantiate(item);
        clone.GetComponent<BoostItemView>().boostData = newBoost;
        clone.transform.SetParent(content.transform);
        clone.transform.localScale = Vector3.one;
        items.Add(clone);
        StartCoroutine(ResetHieght());
    }

    IEnumerator ResetHieght()
    {
        yield return null;
        float contentHeight = content.GetComponent<RectTransform>().sizeDelta.y;
        // Example: a content height of 400 gives the scroll content a size of 516 by 780.
        scrollContet.GetComponent<RectTransform>().sizeDelta = new Vector2(516, contentHeight + 380f);
    }

    public void Open()
    {
        soundManager.SoundUIClick();
        viewManager.OpenBoostsShop();
    }

    public void Close()
    {
        soundManager.SoundUIQuit();
        gameObject.SetActive(false);
    }
}
