/*
 * Drives the elevator of the current area. A trip moves the car down to each shaft in turn and
 * loads the coins collected there until the car is full or the shaft is empty. The car then
 * returns to the top and unloads into the elevator's store. Move, Load, Transportation and
 * MoveToNext hand off to each other as coroutines, with index as the current stop and working
 * blocking overlapping trips. With a manager assigned, each finished trip starts the next one;
 * without one, a click starts a single trip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ElevatorView : TalroDorHelper
{
    /// <summary>
    /// The number of shafts the car visits; an index equal to it means the car is at the top.
    /// </summary>
    public int shaftCount = 0;

    public GameObject elevator;

    public Text loadText;
    public Text storeText;
    public Text levelText;

    public RectTransform elevatorShaft;

    public GameObject manager;

    public Image gold;
    public Image arrow;

    public GameObject effect;

    /// <summary>
    /// Multipliers on car speed and loading rate, set from the manager's active buff and 1
    /// otherwise.
    /// </summary>
    private float walkingBuff = 1f;
    private float loadingBuff = 1f;

    private int index = 0;
    /// <summary>
    /// Set from MoveToFirst until Transportation ends; MoveToFirst does nothing while it is set.
    /// </summary>
    private bool working = false;
    private Vector3 originalPos = Vector3.zero;
    /// <summary>
    /// These are the offset from the top to the first shaft and then the step between shafts. The
    /// 160 step matches the 160 per shaft in RefreshLength.
    /// </summary>
    private Vector3 firstPos = new Vector3(0f, -100f, 0f);
    private Vector3 disPos = new Vector3(0f, -160f, 0f);

    /// <summary>
    /// -1 makes the first RefreshLoadText treat the fill as changed.
    /// </summary>
    private float curPer = -1;

    private float discount = 1f;

    private ElevatorItem elevatorInfo;
    private ManagerItem managerInfo;
    private Sprite goldSprite;

    private EManagerStatus curStatus = EManagerStatus.Idle;

    void OnEnable()
    {
        // OnEnable runs before Start, which reads elevatorInfo.index. On the first enable
        // managerInfo is still null, so no trip starts before Start captures originalPos.
        elevatorInfo = ZGameDataMgr._elevatorDataMgr.GetElevatorByID(mainView.area);
        elevatorInfo.ChangeLoadNum += RefreshLoadText;
        elevatorInfo.ChangeStoreNum += RefreshStoreText;
        elevatorInfo.ChangeLevel += RefreshLevelText;
        ZGameDataMgr._warehouseDataMgr.ChangeNum += RefreshArrow;
        // Disabling stopped the trip's coroutines; a manager starts the next trip again.
        if (managerInfo != null)
        {
            MoveToFirst();
        }
    }

    void OnDisable()
    {
        elevatorInfo.ChangeLoadNum -= RefreshLoadText;
        elevatorInfo.ChangeStoreNum -= RefreshStoreText;
        elevatorInfo.ChangeLevel -= RefreshLevelText;
        ZGameDataMgr._warehouseDataMgr.ChangeNum -= RefreshArrow;
        // The trip's coroutines stop with the object, so it no longer counts as working.
        working = false;
        effect.SetActive(false);
    }

    void Start()
    {
        originalPos = elevator.transform.localPosition;

        shaftCount = ZGameDataMgr._shaftDataMgr.GetShaftCount(mainView.area);

        manager.GetComponent<ManagerView>().index = elevatorInfo.index;
        manager.GetComponent<ManagerView>().type = EManagerType.Elevator;

        InitView();
        RefreshManager();
    }

    void Update()
    {
        if (managerInfo != null)
        {
            if (managerInfo._status == EManagerStatus.InEffect)
            {
                // Only the multiplier matching the manager's buff kind is set, e.g. _bufValue 0.5
                // gives 1.5. The other keeps its value until RefreshManager resets it.
                if (managerInfo._bufKind == EManagerBufKind.LoadingSpeed)
                {
                    loadingBuff = 1 + managerInfo._bufValue;
                }
                else if (managerInfo._bufKind == EManagerBufKind.MovementSpeed)
                {
                    walkingBuff = 1 + managerInfo._bufValue;
                }
            }
            else
            {
                loadingBuff = 1f;
                walkingBuff = 1f;
            }
        }

        // An upgrade-cost manager sets discount to its buff value while in effect. Each status
        // change refreshes the arrow.
        if (managerInfo != null && managerInfo._bufKind == EManagerBufKind.UpgradeCost)
        {
            if (managerInfo._status == EManagerStatus.InEffect)
            {
                discount = managerInfo._bufValue;
            }
            else
            {
                discount = 1f;
            }

            if (curStatus != managerInfo._status)
            {
                curStatus = managerInfo._status;
                RefreshArrow();
            }
        }
    }

    public void InitView()
    {
        RefreshLength(shaftCount);
        RefreshLoadText();
        RefreshStoreText();
        RefreshLevelText();
        RefreshArrow();
    }

    public void MoveToFirst()
    {
        if (!working)
        {
            working = true;

            index = 0;
            StartCoroutine(Move(originalPos, originalPos + firstPos));
        }
    }

    IEnumerator Move(Vector3 startPos, Vector3 endPos)
    {
        float totalDistance = Vector3.Distance(startPos, endPos);
        float distance = 0;
        while (distance <= totalDistance)
        {
            // Each frame adds 160 units per second, scaled by elevator speed and buff. Lerp clamps
            // at 1, so the frame that overshoots leaves the car exactly at endPos.
            distance += Time.deltaTime * 160 * LElevatorManager.GetMovemontSpeed(elevatorInfo) * walkingBuff;
            elevator.transform.localPosition = Vector3.Lerp(startPos, endPos,
                distance / totalDistance);//中间帧的运算
            yield return null;
        }

        // Arriving with index equal to shaftCount means the car is back at the top and unloads;
        // otherwise it loads at shaft index.
        if (index == shaftCount)
        {
            StartCoroutine(Transportation());
        }
        else
        {
            StartCoroutine(Load());
        }
    }

    IEnumerator Load()
    {
        yield return new WaitForSeconds(0.1f);

        BigNumber coin = ZGameDataMgr._shaftDataMgr.GetCollectCoin(mainView.area, index);
        mainView.ShowBoxAni(index);
        // Each frame moves loading speed × buff × deltaTime coins, capped by what is left in the
        // shaft and by free capacity. For example, with capacity 100, load 95 and a step of 10,
        // the step is cut to 5.
        while (LElevatorManager.GetLoad(elevatorInfo).IsBiggerAndNotEquals(elevatorInfo.loadGameCoin) && coin.IsBiggerThanZero())
        {
            BigNumber load = LElevatorManager.GetLoadingSpeed(elevatorInfo).Multiply(loadingBuff * Time.deltaTime);
            if (load.IsBiggerThan(coin))
            {
                load.SetNumber(coin);
            }
            if (elevatorInfo.loadGameCoin.AddNoChange(load).IsBiggerAndNotEquals(LElevatorManager.GetLoad(elevatorInfo)))
            {
                load.SetNumber(LElevatorManager.GetLoad(elevatorInfo).MinusNoChange(elevatorInfo.loadGameCoin));
            }

            coin.Minus(load);
            ZGameDataMgr._shaftDataMgr.MinusCollectCoin(mainView.area, index, load);
            ZGameDataMgr._elevatorDataMgr.AddLoadNum(mainView.area, load);

            yield return null;
        }
        mainView.BoxAniFinish(index);

        // A full car skips the remaining shafts. Setting index to shaftCount - 1 makes MoveToNext
        // send it to the top, e.g. with 4 shafts, full at shaft 1 jumps to 3, then 4.
        if (elevatorInfo.loadGameCoin.IsBiggerThan(LElevatorManager.GetLoad(elevatorInfo)))
        {
            index = shaftCount - 1;
        }

        MoveToNext();
    }

    IEnumerator Transportation()
    {
        effect.SetActive(true);
        while (elevatorInfo.loadGameCoin.IsBiggerThanZero())
        {
            // Unloading runs at the loading speed without the manager buff, moving each step from
            // load to store until the load reaches zero.
            BigNumber storeGold = LElevatorManager.GetLoadingSpeed(elevatorInfo).Multiply(Time.deltaTime);
            if (storeGold.IsBiggerThan(elevatorInfo.loadGameCoin))
            {
                storeGold.SetNumber(elevatorInfo.loadGameCoin);
            }

            ZGameDataMgr._elevatorDataMgr.AddStoreNum(mainView.area, storeGold);
            ZGameDataMgr._elevatorDataMgr.MinusLoadNum(mainView.area, storeGold);

            yield return null;
        }
        effect.SetActive(false);

        // Clearing working before MoveToFirst lets a managed elevator begin its next trip; an
        // unmanaged one waits for a click.
        working = false;
        if (managerInfo != null)
        {
            MoveToFirst();
        }
    }

    public void MoveToNext()
    {
        index++;
        Vector3 curPos = elevator.transform.localPosition;
        // Below shaftCount the car drops one shaft step; at shaftCount it returns to originalPos.
        if (index < shaftCount)
        {
            StartCoroutine(Move(curPos, curPos + disPos));
        }
        else if (index == shaftCount)
        {
            StartCoroutine(Move(curPos, originalPos));
        }
    }

    public void Click()
    {
        soundManager.SoundMinerClick();
        MoveToFirst();
    }

    public void UpgradeClick()
    {
        soundManager.SoundUIClick();
        viewManager.OpenUpgradeView(EManagerType.Elevator, elevatorInfo.index);
    }

    void RefreshLevelText()
    {
        levelText.text = elevatorInfo.level + "";
    }

    void RefreshLoadText()
    {
        loadText.text = elevatorInfo.loadGameCoin.ToString();

        float cur = LElevatorManager.GetLoad(elevatorInfo).Percent(elevatorInfo.loadGameCoin);

        // Only a changed fill ratio reloads the icon. Ratios 0.25, 0.5, 0.75 and 1 map to the
        // quarter, half, more and full icons, and 0 hides it.
        if (cur != curPer)
        {
            curPer = cur;
            if (curPer == 0)
            {
                gold.gameObject.SetActive(false);
            }
            else
            {
                gold.gameObject.SetActive(true);

                string iconName = "";
                if (curPer == 0.25f)
                {
                    iconName = "goldore_quarter";
                }
                else if (curPer == 0.5f)
                {
                    iconName = "goldore_half";
                }
                else if (curPer == 0.75f)
                {
                    iconName = "goldore_more";
                }
                else if (curPer == 1)
                {
                    iconName = "goldore_full";
                }

                Texture2D t2d = Resources.Load("Icon/" + iconName) as Texture2D;
                if (goldSprite != null)
                {
                    // The sprite made by Sprite.Create is destroyed before a new one replaces it,
                    // so rebuilt sprites do not pile up.
                    Destroy(goldSprite);
                }
                goldSprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
                gold.GetComponent<Image>().sprite = goldSprite;
            }
        }
    }

    void RefreshStoreText()
    {
        storeText.text = elevatorInfo.storeGameCoin.ToString();
    }

    public void RefreshLength(int count)
    {
        shaftCount = count;
        // The shaft height is 110 plus 160 per shaft, e.g. 3 shafts give 590.
        elevatorShaft.sizeDelta = new Vector2(126, 110 + 160 * count);
    }

    void RefreshArrow()
    {
        //最高层级2400
        BigNumber up = LElevatorManager.GetTotalUpdateCost(elevatorInfo, elevatorInfo.level + 1);
        // The arrow shows when game coins exceed the total cost of reaching the next level.
        if (elevatorInfo.level < 2400 && ZGameDataMgr._warehouseDataMgr.gameCoin.IsBiggerThan(up))
        {
            arrow.gameObject.SetActive(true);
        }
        else
        {
            arrow.gameObject.SetActive(false);
        }
    }

    public void RefreshManager()
    {
        // Buffs are reset so a removed or replaced manager's buff does not linger. A newly
        // assigned manager starts the trip loop if the car is idle.
        walkingBuff = 1f;
        loadingBuff = 1f;
        managerInfo = ZGameDataMgr._elevatorDataMgr.GetManagerItem(mainView.area, elevatorInfo.index);
        manager.GetComponent<ManagerView>().RefreshManager();

        if (managerInfo != null && !working)
        {
            MoveToFirst();
        }
    }
}
