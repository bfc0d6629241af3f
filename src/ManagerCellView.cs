/*
 * Fills one row of the manager list from a single ManagerItem: its name, rank title, portrait,
 * buff icon, buff text and effect duration. It also handles the row's assign/unassign and sell
 * buttons. InitView runs once from Start, so the managerInfo and index fields must already be set
 * before the first frame. A click changes the assignment through the data manager that matches the
 * manager's type, then calls the view manager and the guide. The assign state is only re-read from
 * managerInfo._assignObjectID when RefreshBtnText is called.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
 
public class ManagerCellView : TalroDorHelper
{
    
    /// <summary>
    /// Id of the object (shaft, elevator or warehouse) this list was opened for; it is passed as-is
    /// to the data managers when assigning or unassigning.
    /// </summary>
    public int index;
    public Image icon;
    public Image head;
    public Text name;
    public Text title;
    public Text effect;
    public Text btnText;
    public Text duration;
    public GameObject sellBtn;
    public GameObject assignBtn;
    public int shaftIndex;
    public ManagerItem managerInfo;
    // Start is called before the first frame update
    void Start()
    {
        InitView();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void InitView()
    {
        name.text = managerInfo._name;
        // The path is built from the title and then the gender, for example a senior female gives
        // "Icon/icon_manager_senior_female". A title or gender outside these switches leaves the
        // path incomplete, and the title text stays empty.
        string str = "Icon/icon_manager_";
        string titleStr="";
        switch (managerInfo._title)
        {
            case EManagerTitle.JuniorTitle:
                str += "junior";
                titleStr= ConfigFileMgr.GetContentByKey("Junior");
                break;
            case EManagerTitle.MediumTitle:
                str += "medium";
                titleStr = ConfigFileMgr.GetContentByKey("Medium");
                break;
            case EManagerTitle.SeniorTitle:
                str += "senior";
                titleStr = ConfigFileMgr.GetContentByKey("Senior");
                break;
        }
        title.text = titleStr;
        switch (managerInfo._gender)
        {
            case EManagerGender.Female:
                str += "_female";
                break;
            case EManagerGender.Male:
                str += "_male";
                break;
        }

        
        // Resources.Load returns null for a missing path, and the Sprite.Create below would then
        // throw on headTexture.width.
        Texture2D headTexture = Resources.Load(str) as Texture2D;
        head.sprite = Sprite.Create(headTexture, new Rect(0, 0, headTexture.width, headTexture.height), new Vector2(0.5f, 0.5f));
        // The duration shown is the total effect length (_effectTimeSec), formatted into the
        // localized "EffectDuration" pattern, not the time that remains.
        duration.text = string.Format(ConfigFileMgr.GetContentByKey("EffectDuration"), CSharpUtils.SecondToHMS(managerInfo._effectTimeSec));
        string iconBufKind = "";
        switch (managerInfo._bufKind)
        {
            case EManagerBufKind.LoadingSpeed:
                // For the speed buffs, _bufValue is printed exactly as stored, followed by the
                // localized description.
                effect.text = managerInfo._bufValue + ConfigFileMgr.GetContentByKey("EffectDes1");                    
                iconBufKind = "icon_loadingSpeed";
                break;
            case EManagerBufKind.MiningSpeed:
                effect.text = managerInfo._bufValue + ConfigFileMgr.GetContentByKey("EffectDes2");         
                iconBufKind = "icon_miningSpeed";
                break;
            case EManagerBufKind.MovementSpeed:
                effect.text = managerInfo._bufValue + ConfigFileMgr.GetContentByKey("EffectDes3");              
                iconBufKind = "icon_movementSpeed";
                break;
            case EManagerBufKind.UpgradeCost:
                // Upgrade cost is stored as a multiplier and shown as a reduction. For example, a
                // _bufValue of 0.75 gives (1 - 0.75) * 100 = 25, so the text is "-25" followed by
                // EffectDes4.
                effect.text = "-" + (1-managerInfo._bufValue) *100+ ConfigFileMgr.GetContentByKey("EffectDes4");
                iconBufKind = "icon_upgradeCost";
                break;
        }
        // With a buff kind outside the switch, iconBufKind stays empty and the plain "Icon/" path
        // is loaded.
        Texture2D iconTexture = Resources.Load("Icon/" + iconBufKind) as Texture2D;
        icon.sprite = Sprite.Create(iconTexture, new Rect(0, 0, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
        RefreshBtnText();
    }

    /// <summary>
    /// A nonzero _assignObjectID means the manager is assigned somewhere. The button then reads
    /// Unassign and selling is hidden, so only unassigned managers can be sold.
    /// </summary>
    public void RefreshBtnText()
    {
        if (managerInfo._assignObjectID != 0)
        {
            btnText.text = ConfigFileMgr.GetContentByKey("Unassign");
            sellBtn.SetActive(false);
        }
        else
        {
            btnText.text = ConfigFileMgr.GetContentByKey("Assign");
            sellBtn.SetActive(true);
        }
        
    }
     
    /// <summary>
    /// Toggles the assignment based on the current _assignObjectID: assigned managers are
    /// unassigned from slot index, and unassigned ones are assigned to it.
    /// </summary>
    public void AssignClick()
    {
        soundManager.SoundUIClick();
        if (managerInfo._assignObjectID !=0)
        {
            //unassigned
            switch (managerInfo._type)
            {
                case EManagerType.Shaft:
                    ZGameDataMgr._shaftDataMgr.UnassignedManager(mainView.area, index);
                    break;
                case EManagerType.Elevator:
                    ZGameDataMgr._elevatorDataMgr.UnassignedManager(mainView.area, index);
                    break;
                case EManagerType.Warehouse:
                    ZGameDataMgr._warehouseDataMgr.UnassignedManager(mainView.area, index);
                    break;
            }
        }
        else
        {
            //assigned
            switch (managerInfo._type)
            {
                case EManagerType.Shaft:
                    ZGameDataMgr._shaftDataMgr.AssignedManager(mainView.area, managerInfo, index);
                    break;
                case EManagerType.Elevator:
                    ZGameDataMgr._elevatorDataMgr.AssignedManager(mainView.area, managerInfo, index);
                    break;
                case EManagerType.Warehouse:
                    ZGameDataMgr._warehouseDataMgr.AssignedManager(mainView.area, managerInfo, index);
                    break;
            }
        }
        // Runs after the data manager call, so the view manager acts on the changed assignment.
        // The button text is not refreshed here.
        viewManager.RefreshManagerList(managerInfo._type,this.gameObject,shaftIndex);
        guideController.DoNextGuide();
    }

    public void SellClick()
    {
        soundManager.SoundUIClick();
        // Selling is delegated to the sell window. It receives this cell's object along with the
        // manager.
        viewManager.OpenSellManagerWin(managerInfo, this.gameObject);
       
    }
}
