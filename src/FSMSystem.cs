/*
 * Runs a finite state machine for one game object. States are registered by id; the first one
 * registered becomes current and is started at once. UpdateSystem must be called each frame to run
 * the current state's update and transition check. A transition asks the current state for the
 * target id, ends the current state, looks the target up among the registered states and starts
 * it. A transition with no mapping leaves everything unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 有限状态机系统
/// </summary>
public class FSMSystem
{
    //角色对象
    private GameObject mObjEntity;
    //状态id
    private string mCurrentStateID;
    //状态实例
    private FSMBaseState mCurrentState;
    //状态容器
    private Dictionary<string, FSMBaseState> mFSMStateDic = new Dictionary<string, FSMBaseState>();

    /// <summary>
    /// 构造函数
    /// </summary>
    public FSMSystem(GameObject objEntity)
    {
        mObjEntity = objEntity;
    }

    /// <summary>
    /// 添加一个状态 -》 出生状态
    /// </summary>
    /// <param name="state"></param>
    public void AddFSMSate(FSMBaseState state)
    {
        if (state == null)
        {
            Debug.Log("FSMSystem 角色状态为空，无法添加");
            return;
        }

        // The first state added starts immediately, so whatever its StateStart needs must already
        // be ready when it is added.
        if (mCurrentState == null)
        {
            mCurrentStateID = state.mStateID;
            mCurrentState = state;
            mCurrentState.StateStart();
        }

        // Duplicates are checked by instance, so a different instance that reuses a registered id
        // reaches Add and throws ArgumentException.
        if (mFSMStateDic.ContainsValue(state))
        {
            Debug.Log("FSMSystem 容器内存在该状态");
            return;
        }
        mFSMStateDic.Add(state.mStateID, state);
    }

    /// <summary>
    /// 删除一个状态
    /// </summary>
    /// <param name="state"></param>
    public void DeleteFSMSate(FSMBaseState state)
    {
        if (state == null)
        {
            Debug.Log("FSMSystem 角色状态为空，无法添加");
            return;
        }

        // Removal does not touch the current state, so deleting the running state leaves it
        // current until the next transition.
        if (!mFSMStateDic.ContainsValue(state))
        {
            Debug.Log("FSMSystem 容器内不存在该状态");
            return;
        }
        mFSMStateDic.Remove(state.mStateID);
    }

    /// <summary>
    /// 系统更新
    /// </summary>
    public void UpdateSystem()
    {
        if (mCurrentState != null)
        {
            mCurrentState.StateUpdate();
            // StateUpdate runs before TransitionReason, so after a transition triggered there, the
            // new state's first update happens on the next call.
            mCurrentState.TransitionReason();
        }
    }

    /// <summary>
    /// 状态转化
    /// </summary>
    /// <param name="transition"></param>
    public void TransitionFSMState(string transition)
    {
        // 获取状态转换条件对应的状态ID
        string stateID = mCurrentState.GetStateIdByTransition(transition);
        // 判断状态ID是否有效 初始化为NULLStateID
        if (stateID != sFSMStateID.NullFSMStateID)
        {
            // 切换当前状态的ID
            mCurrentStateID = stateID;
            // 退出当前状态
            mCurrentState.StateEnd();
            // 切换当前状态为下一个状态，通过FirstOrDefault()方法获取key符合指定匹配的状态
            mCurrentState = mFSMStateDic.FirstOrDefault(q => q.Key == stateID).Value;
            // 下一个状态开始
            mCurrentState.StateStart();
        }
    }

    /// <summary>
    /// 获取当前状态ID
    /// </summary>
    public string CurFSMStateID
    {
        get
        {
            // During a transition this id is switched before the old state's StateEnd runs, so
            // code in StateEnd already sees the target id.
            return mCurrentStateID;
        }
    }
    /// <summary>
    /// 获取当前状态实例
    /// </summary>
    public FSMBaseState CurFSMStateEnity
    {
        get
        {
            return mCurrentState;
        }
    }

    /// <summary>
    /// 设置角色对象
    /// </summary>
	public GameObject EntityObj { get => mObjEntity; set => mObjEntity = value; }
}
