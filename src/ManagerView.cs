/*
 * Drives the manager slot shown beside a shaft, elevator or warehouse. It shows either an empty
 * placeholder or the assigned manager's Spine character, the buff icon, and controls that depend
 * on the buff status. RefreshManager looks up the manager for the type and index, moves the status
 * subscription onto that item and rebuilds the view. From then on, the item's handler calls
 * OnStatusChanged and Update writes the countdown every frame. The miner logic calls SetAnimation
 * to play a one-shot gesture, and AnimationComplete returns the character to its looping idle when
 * that gesture ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class ManagerView : TalroDorHelper
{    
    public GameObject buffBtn;
    public Image buffImg;
    public EManagerType type;
    public Text coolText;
    public int index;
    public GameObject effect;
    public GameObject adBtn;
    public SkeletonGraphic skeleton;
    public Image idleImage;
    public int shaftIndex;
    private ManagerItem managerInfo;
    /// <summary>
    /// Maps a "title_gender" key to the number inside the Spine asset name. For example,
    /// "senior_male" loads "Spine/xizhuang1_SkeletonData".
    /// </summary>
    private Dictionary<string, string> mapping = new Dictionary<string, string>()
    {
        {"senior_male","1" },
        {"medium_male","2" },
        {"junior_male","3" },
        {"senior_female","4" },
        {"medium_female","5" },
        {"junior_female","6" },
    };
    /// <summary>
    /// Loaded in Start. Until then GetSpriteByName returns null.
    /// </summary>
    private Sprite[] sprites;
    // Start is called before the first frame update
    void Start()
    {
        sprites = Resources.LoadAll<Sprite>("Icon/manager");
        skeleton.AnimationState.Complete += AnimationComplete;
        InitView();
    }
    /// <summary>
    /// Subscribe and unsubscribe must target the same managerInfo instance. RefreshManager
    /// therefore removes the handler before it replaces the field.
    /// </summary>
    private void AddEvent()
    {
        if (managerInfo != null)
        {
            managerInfo.handler += OnStatusChanged;
        }
    }

    private void RemoveEvent()
    {
        if (managerInfo != null)
        {
            managerInfo.handler -= OnStatusChanged;
        }
    }

    /// <summary>
    /// Plays "baishou" once on track 0. AnimationComplete then switches the track to the looping
    /// "daiji".
    /// </summary>
    public void SetAnimation()
    {
       skeleton.AnimationState.SetAnimation(0, "baishou", false);         
    }
    void AnimationComplete(Spine.TrackEntry entry)
    {
        // Compares the track entry's string form with the animation name, so only the end of
        // "baishou" triggers the return to idle.
        if (entry.ToString() == "baishou")
        {
            skeleton.AnimationState.SetAnimation(0, "daiji", true);
        }
    }
    private void OnDestroy()
    {
        RemoveEvent();
    }
    /// <summary>
    /// The status argument is ignored and managerInfo._status is read instead, so calling this from
    /// InitView with the current status gives the same result as an event.
    /// </summary>
    private void OnStatusChanged(EManagerStatus status)
    {
        // While the buff is active, a green, centered countdown replaces both the buff button and
        // the ad button, and the effect object is shown.
        if (managerInfo._status == EManagerStatus.InEffect)
        {
            buffBtn.SetActive(false);
            adBtn.SetActive(false);
            coolText.gameObject.SetActive(true);
            coolText.color = new Color(0, 1, 0);
            coolText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 74);
            coolText.alignment = TextAnchor.MiddleCenter;
            if (!effect.activeSelf)
                effect.SetActive(true);
        }
        else if (managerInfo._status == EManagerStatus.Cooling)
        {
            buffBtn.SetActive(false);
            coolText.gameObject.SetActive(true);
            coolText.color = new Color(1, 1, 1);
            coolText.GetComponent<RectTransform>().anchoredPosition = new Vector2(-75, 74);
            coolText.alignment = TextAnchor.MiddleRight;
            if (effect.activeSelf)
                effect.SetActive(false);
        }
        else if (managerInfo._status == EManagerStatus.Idle)
        {
            coolText.gameObject.SetActive(false);
            buffBtn.SetActive(true);
            adBtn.SetActive(false);
            if (effect.activeSelf)
                effect.SetActive(false);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (managerInfo != null)
        {
            // The countdown is rewritten every frame from _timeLeftSec, but only in the two timed
            // states. In Idle, the text object is hidden by OnStatusChanged.
            if (managerInfo._status == EManagerStatus.InEffect||managerInfo._status== EManagerStatus.Cooling)
            {
                coolText.text = CSharpUtils.SecondToHMS(managerInfo._timeLeftSec);
                if (managerInfo._status == EManagerStatus.Cooling && !adBtn.activeSelf)
                {
                    adBtn.SetActive(true);
                }
            }
            
        }
        
    }

    /// <summary>
    /// A null managerInfo means the slot is empty: every manager control is hidden and the static
    /// idle image is shown instead of the skeleton.
    /// </summary>
    public void InitView()
    {
        if (managerInfo == null)
        {
            buffBtn.SetActive(false);
            adBtn.SetActive(false);
            coolText.gameObject.SetActive(false);
            effect.SetActive(false);            
            idleImage.gameObject.SetActive(true);
            skeleton.gameObject.SetActive(false);
        }
        else
        {
            idleImage.gameObject.SetActive(false);
            skeleton.gameObject.SetActive(true);
            string titleStr = "";
            // The key is built as title + "_" + gender to match the mapping keys. A title or
            // gender outside these cases gives a key that is not in mapping, and the lookup
            // throws.
            switch (managerInfo._title)
            {
                case EManagerTitle.JuniorTitle:
                    titleStr += "junior_";                    
                    break;
                case EManagerTitle.MediumTitle:
                    titleStr += "medium_";
                    break;
                case EManagerTitle.SeniorTitle:
                    titleStr += "senior_";
                    break;
            }
            switch (managerInfo._gender)
            {
                case EManagerGender.Female:
                    titleStr += "female";                    
                    break;
                case EManagerGender.Male:
                    titleStr += "male";
                    break;
            }
            // Reloads the skeleton for the current manager; Initialize(true) rebuilds it with the
            // new data asset and a new animation state, which needs the Complete handler again.
            skeleton.skeletonDataAsset = Resources.Load<SkeletonDataAsset>("Spine/xizhuang" + mapping[titleStr] + "_SkeletonData");
            skeleton.Initialize(true);
            skeleton.AnimationState.Complete += AnimationComplete;
            string iconBufKind = "";
            switch (managerInfo._bufKind)
            {
                case EManagerBufKind.LoadingSpeed:
                    iconBufKind = "icon_loadingSpeed";
                    break;
                case EManagerBufKind.MiningSpeed:
                    iconBufKind = "icon_miningSpeed";
                    break;
                case EManagerBufKind.MovementSpeed:
                    iconBufKind = "icon_movementSpeed";
                    break;
                case EManagerBufKind.UpgradeCost:
                    iconBufKind = "icon_upgradeCost";
                    break;
            }
            Texture2D buffTexture = Resources.Load("Icon/" + iconBufKind) as Texture2D;
            buffImg.sprite = Sprite.Create(buffTexture, new Rect(0, 0, buffTexture.width, buffTexture.height), new Vector2(0.5f, 0.5f));

            // Applies the status-dependent layout right away instead of waiting for the next
            // status event.
            OnStatusChanged(managerInfo._status);
        }
    }
    /// <summary>
    /// Linear search by sprite name over the "Icon/manager" sheet. Returns the first match, or null
    /// if there is none.
    /// </summary>
    public Sprite GetSpriteByName(string name)
    {
        if (sprites != null)
        {
            foreach (Sprite sprite in sprites)
            {
                if (sprite.name == name)
                {
                    return sprite;
                }
            }
        }
        return null;
    }

    public void Click()
    {
        Debug.Log("打开管理员列表");
        viewManager.OpenManagerList(type, index,shaftIndex);
        guideController.DoNextGuide();
    }

    public void BuffClick()
    {
        soundManager.SoundUIClick();
        // In the Chinese language setting, the buff fires immediately; in other languages a
        // confirmation view opens first. That view is opened even when managerInfo is null.
        if (ConfigFileMgr.GetSysLanguage()== "Chinese")
        {
            if (managerInfo != null)
            {
                soundManager.SoundSkillActive();
                managerInfo.Effective();
            }
        }
        else
        {
            viewManager.OpenUseBuffView(managerInfo);
        }
        
    }

    public void ADClick()
    {
        soundManager.SoundUIClick();

        // Opens the view for clearing the cooldown and passes the current manager, which may be
        // null.
        viewManager.OpenClearTimeView(managerInfo);
    }
    /// <summary>
    /// Call this whenever the assignment for this type and index may have changed. The old item is
    /// unsubscribed first, then the new one is fetched, subscribed and drawn.
    /// </summary>
    public void RefreshManager()
    {
        RemoveEvent();
        switch (type)
        {
            case EManagerType.Shaft:
                managerInfo = ZGameDataMgr._shaftDataMgr.GetManagerItem(mainView.area, index);
                break;
            case EManagerType.Elevator:
                managerInfo = ZGameDataMgr._elevatorDataMgr.GetManagerItem(mainView.area, index);
                break;
            case EManagerType.Warehouse:
                managerInfo = ZGameDataMgr._warehouseDataMgr.GetManagerItem(mainView.area, index);
                break;
        }
      
        AddEvent();
        InitView();
    }
   
}
