/*
 * Animates one shaft miner through a repeating work cycle. The miner walks 150 units right, mines
 * until its load reaches the shaft's worker capacity, and walks back. It then deposits the load
 * into the shaft and, if the shaft has a manager, starts again. The working flag lets only one
 * cycle run at a time and is cleared when a cycle ends or the object is disabled. RefreshManager
 * reloads the shaft's manager, and Update turns an active speed buff into the walkingBuff and
 * miningBuff multipliers that the coroutine reads every frame.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class MinerView : TalroDorHelper
{
    public ShaftItem shaft;
    public int index;
    public SkeletonGraphic skeleton;
    /// <summary>
    /// True while a cycle or a Waiting coroutine is running. MoveToWork only starts a cycle when it
    /// is false.
    /// </summary>
    public bool working;
    public GameObject manager;
    private ManagerItem managerInfo;
    private BigNumber capacity = new BigNumber(); 
    private float walkingBuff=1;
    private float miningBuff = 1;
    private Vector3 startPos = Vector3.zero;
    private Vector3 endPos = Vector3.zero;
    /// <summary>
    /// Each walk leg covers this offset from the position the miner had in Start.
    /// </summary>
    private Vector3 lenght = new Vector3(150f, 0, 0);
    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.localPosition;
        endPos = startPos + lenght;
       
    }

    void OnEnable()
    {
        // Disabling stopped the cycle's coroutines; a manager starts the next cycle again.
        if (managerInfo != null)
        {
            MoveToWork();
        }
    }

    void OnDisable()
    {
        working = false;
    }

    /// <summary>
    /// With delay true, the start is staggered by index * 0.2 seconds; for example, miner 3 waits
    /// 0.6 s, so miners do not move in lockstep.
    /// </summary>
    public void MoveToWork(bool delay = false)
    {
        if (!working)
        {
            working = true;
            StartCoroutine(Walking(startPos, endPos, delay));
        }
    }



    IEnumerator Walking(Vector3 pos1, Vector3 pos2,bool delay)
    {
        if (delay)
        {
            yield return new WaitForSeconds(index * 0.2f);
        }
        skeleton.AnimationState.SetAnimation(0, "zou", true);
        skeleton.Skeleton.ScaleX = -1;

        float _distance = Vector3.Distance(startPos, endPos);
        float distance = 0;
        while (distance <= _distance)
        {
            // Each frame adds dt * distance * walkingBuff / GetWalkingSpeed, so a leg lasts about
            // GetWalkingSpeed / walkingBuff seconds. For example, 2 with a 1.5 buff gives about
            // 1.33 s.
            distance += (Time.deltaTime * _distance) / LShaftManager.GetWalkingSpeed(shaft) * walkingBuff;
            transform.localPosition = Vector3.Lerp(startPos, endPos, distance / _distance);
            // The animation plays at the same multiplier as the movement.
            skeleton.timeScale = walkingBuff;
            yield return null;
        }
        skeleton.AnimationState.SetAnimation(0, "wk", true);
        skeleton.Skeleton.ScaleX = -1;
        // Fills at mining speed * miningBuff per second. The load is clamped so it ends exactly at
        // capacity; for example, 10 per second toward 30 takes about 3 s.
        while (LShaftManager.GetWorkerCapacity(shaft).IsBiggerAndNotEquals(capacity))
        {
            capacity.Add(LShaftManager.GetMiningSpeed(shaft).Multiply(miningBuff * Time.deltaTime));
            if (capacity.IsBiggerThan(LShaftManager.GetWorkerCapacity(shaft)))
            {
                capacity.SetNumber(LShaftManager.GetWorkerCapacity(shaft));
            }
            skeleton.timeScale = miningBuff;
            yield return null;
        }
        skeleton.AnimationState.SetAnimation(0, "by", true);
        // The skeleton is flipped to face left for the return walk. Every other phase uses ScaleX
        // = -1.
        skeleton.Skeleton.ScaleX = 1;
        distance = 0;
        while (distance <= _distance)
        {
            distance += (Time.deltaTime * _distance) / LShaftManager.GetWalkingSpeed(shaft) * walkingBuff;
            transform.localPosition = Vector3.Lerp(endPos, startPos, distance / _distance);
            skeleton.timeScale = walkingBuff;
            yield return null;
        }
        if (manager != null)
        {
            // When back at the start, the miner has the attached manager play its one-shot
            // gesture.
            manager.GetComponent<ManagerView>().SetAnimation();
        }
        skeleton.AnimationState.SetAnimation(0, "dj", true);
        skeleton.Skeleton.ScaleX = -1;
        skeleton.timeScale = 1;
        // Cleared before RecycleEnd, so the MoveToWork call inside it can start the next cycle.
        working = false;
        yield return null;
        RecycleEnd();        
    }

    /// <summary>
    /// Adds the whole load to the shaft's collected coins, then zeroes it by subtracting it from
    /// itself. The loop only continues while a manager is assigned.
    /// </summary>
    public void RecycleEnd()
    {
        shaft.AddCollectCoin(capacity);
        capacity.Minus(capacity);
        if (managerInfo != null)
        {
            MoveToWork();
        }
    }

    
    /// <summary>
    /// Buffs go back to 1 until Update sees an active buff. A cycle already in progress is not
    /// restarted.
    /// </summary>
    public void RefreshManager()
    {        
            managerInfo = ZGameDataMgr._shaftDataMgr.GetManagerItem(mainView.area, shaft.index);
        walkingBuff = 1;
        miningBuff = 1;
        if (managerInfo != null && !working)
        {
            MoveToWork(true);
        }
    }

    /// <summary>
    /// Marks this miner as busy so nothing else starts it, until the given miner's cycle finishes;
    /// then RefreshManager runs.
    /// </summary>
    public void WaitMiner(GameObject go)
    {
        working = true;    
        StartCoroutine(Waiting(go));
    }

    /// <summary>
    /// Polls the other miner's working flag once per frame.
    /// </summary>
    IEnumerator Waiting(GameObject go)
    {
        while (go.GetComponent<MinerView>().working)
        {            
            yield return null;
        }
        working = false;
        RefreshManager();
    }
    // Update is called once per frame
    void Update()
    {
        if (managerInfo != null)
        {
            // Only the buff kind that matches is raised; for example, a MiningSpeed _bufValue of
            // 0.5 gives miningBuff 1.5. Any status other than InEffect puts both multipliers back
            // to 1.
            if (managerInfo._status == EManagerStatus.InEffect)
            {
                if (managerInfo._bufKind == EManagerBufKind.MiningSpeed)
                    miningBuff = 1 + managerInfo._bufValue;
                else if (managerInfo._bufKind == EManagerBufKind.MovementSpeed)
                    walkingBuff = 1 + managerInfo._bufValue;
            }
            else
            {
                miningBuff =1;
                walkingBuff = 1;
            }
        }
        
    }
}
