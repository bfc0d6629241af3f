/*
 * Main mine screen for one area. It stacks one ShaftItemView per shaft of the area, and while
 * fewer than 30 shafts exist it adds a lock placeholder and a barrier below the last one. While
 * enabled it listens to boost events to refresh the boost icon, and on enable it resumes the guide
 * or opens the offline or sign view. Logout time is recorded on disable and pause. The index field
 * is shared by InitShaftView and UnlockNewShaft, so each call builds only shafts not yet built.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;

public class MainView:TalroDorHelper
{
    public Transform shaftContent;
    public GameObject shaftItemPrefab;
    public GameObject shaftLockPrefab;
    public GameObject barrierPrefab;
    public GameObject elevator;
    public GameObject warehouse;
    public Image boostImg;

    public MineType area;
    public GameObject transEffect;

    /// <summary>
    /// Vertical spacing between shafts: shaft i sits at y = -height*i - 80, so i=2 gives -400.
    /// </summary>
    public float height = 160f;
    List<ShaftItem> shaftList = new List<ShaftItem>();
    private List<GameObject> items = new List<GameObject>();
    private GameObject lockShaft;
    private GameObject barrier;
    /// <summary>
    /// Count of shafts already instantiated. CreateShaft uses it as both position and data index,
    /// so it is incremented after each call.
    /// </summary>
    int index = 0;

	void Start () {
        // Records the current area in UserDefault.
        UserDefault.getInstance().setIntegerForKey("cur_mine_scene",(int)area);
        // Fills shaftList by ref with this area's shaft data.
        ZGameDataMgr._shaftDataMgr.GetShaftDataList(area, ref shaftList);            
		InitShaftView();
        InitBoost();
    }

    void Update() {
     
    }

    void OnEnable()
    {      
        ZGameDataMgr._boostMgr.useBoost += InitBoost;
        ZGameDataMgr._boostMgr.removeBoost += InitBoost;      
        // Until the guide is finished, the saved guide step is resumed and the offline and sign
        // views are skipped.
        if(!UserDefault.getInstance().getBoolForKey("player_guide"))
        {
            int guideIndex = UserDefault.getInstance().getIntegerForKey("player_guide_index",0);
            guideController.DoGuide(guideIndex);
            return;
        }

        // The offline view needs a pending login reward, isGetDate and no cheat flag. Otherwise
        // the sign view opens, but only when the cheat flag is also off.
        if (ZGameDataMgr.EnableShowLoginReward(area) && GalvelioAdManager.instance.isGetDate 
        && !UserDefault.getInstance().getBoolForKey("player_cheat"))
        {            
            viewManager.OpenOfflineView();
        }
        else if (!UserDefault.getInstance().getBoolForKey("player_cheat"))
            viewManager.OpenSignView();
    }

    void OnDisable()
    {
        // Mirrors the subscriptions in OnEnable so repeated enable and disable cycles don't stack
        // handlers.
        ZGameDataMgr._boostMgr.useBoost -= InitBoost;
        ZGameDataMgr._boostMgr.removeBoost -= InitBoost;     
        ZGameDataMgr.SaveLogoutTime(area);
    }

    public void OnApplicationPause(bool focus)
    {     
        // Unity passes true when the app is paused. The offline view is offered when the app
        // resumes, and the logout time is saved when it goes to the background.
        if (!focus && ZGameDataMgr.EnableShowLoginReward(area) && GalvelioAdManager.instance.isGetDate 
        && !UserDefault.getInstance().getBoolForKey("player_cheat"))
        {   
            viewManager.OpenOfflineView();          
        }
        if (focus)
            ZGameDataMgr.SaveLogoutTime(area);
    }

    public void ShowTransEffect()
    {
        transEffect.SetActive(true);
    }

    public void HideTransEffect()
    {
        transEffect.SetActive(false);
    }

    private void InitShaftView()
    {
        while (index < shaftList.Count)
        {
            CreateShaft(false);
            index++;
        }

        // With 30 shafts the area is full. Otherwise the placeholder and barrier share a spot
        // below the last shaft: 3 shafts with height 160 give y = -600.
        if (shaftList.Count < 30)
        {
            lockShaft = Instantiate(shaftLockPrefab);
            lockShaft.transform.SetParent(shaftContent);
            lockShaft.transform.localScale = Vector3.one;
            lockShaft.transform.localPosition = new Vector3(-78, -height * shaftList.Count -120, 0);

            barrier = Instantiate(barrierPrefab);
            barrier.transform.SetParent(shaftContent);
            barrier.transform.localScale = Vector3.one;
            barrier.transform.localPosition = new Vector3(-78, -height * shaftList.Count - 120, 0);
        }       
    }

    /// <summary>
    /// The optional BoostItem lets this serve both as the Start call and as a boost event handler;
    /// the item itself is not used.
    /// </summary>
    private void InitBoost(BoostItem item = null)
    {
        // The icon shows only when the boost effect is above 1. Its resource name appends
        // GetMaxMultiples, so a multiple of 2 loads "Icon/icon_boost2".
        if (ZGameDataMgr._boostMgr.GetBoostEffect() > 1)
        {
            boostImg.gameObject.SetActive(true);
            Texture2D res = Resources.Load("Icon/icon_boost"+ ZGameDataMgr._boostMgr.GetMaxMultiples()) as Texture2D;
            boostImg.sprite = Sprite.Create(res, new Rect(0, 0, res.width, res.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            boostImg.gameObject.SetActive(false);     
        }
    }

    private void CreateShaft(bool showEffect = false)
    {
        GameObject item = Instantiate(shaftItemPrefab);
        item.transform.SetParent(shaftContent);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = new Vector3(0, -height * index - 80, 0);
        // Reads shaftList[index], which the calling loops keep below Count.
        item.GetComponent<ShaftItemView>().shaftData = shaftList[index];
        item.GetComponent<ShaftItemView>().shaftIndex = index;
        if (showEffect)
            item.GetComponent<ShaftItemView>().ShowEffect();

        items.Add(item);
    }

    /// <summary>
    /// The index parameter hides the field. It is matched against each view's shaftIndex, the loop
    /// stops at the first match, and RefreshIdleCoin runs for every manager type.
    /// </summary>
    public void RefreshShaftManagers(EManagerType type,int index)
    {
        if (type == EManagerType.Shaft)
        {
            foreach (GameObject g in items)
            {
                if (g.GetComponent<ShaftItemView>().shaftIndex == index)
                {
                    g.GetComponent<ShaftItemView>().RefreshManager();
                    break;
                }
            }           
        }
        else if (type == EManagerType.Elevator)
            elevator.GetComponent<ElevatorView>().RefreshManager();
        else if (type == EManagerType.Warehouse)
            warehouse.GetComponent<WarehouseView>().RefreshManager();

        viewManager.RefreshIdleCoin();
    }

    public void UnlockNewShaft()
    {
        // Fetches the list again; because index already counts the built shafts, only new entries
        // are created, each with its effect.
        ZGameDataMgr._shaftDataMgr.GetShaftDataList(area, ref shaftList);
        while (index < shaftList.Count)
        {
            CreateShaft(true);
            index++;
        }
        elevator.GetComponent<ElevatorView>().RefreshLength(shaftList.Count);
        if (shaftList.Count >= 30)
        {            
            lockShaft.SetActive(false);
            barrier.SetActive(false);
        }
        else
        {
            lockShaft.transform.localPosition = new Vector3(-78, -height * shaftList.Count - 120, 0);
            barrier.transform.localPosition = new Vector3(-78, -height * shaftList.Count - 120, 0);
            barrier.GetComponent<ShaftBarrierView>().RefreshView();
        }   
        
    }

    /// <summary>
    /// Position in items matches shaftIndex, because items are added in creation order.
    /// </summary>
    public void ShowBoxAni(int index)
    {
        items[index].GetComponent<ShaftItemView>().TakeOut();
    }
        
    public void BoxAniFinish(int index)
    {        
        items[index].GetComponent<ShaftItemView>().TakeOutFinish();
    }

    /// <summary>
    /// Returns null when no shaft has been built.
    /// </summary>
    public GameObject GetFirstShaft()
    {
        if (items.Count > 0)
            return items[0];
        else
            return null;
    }
}
