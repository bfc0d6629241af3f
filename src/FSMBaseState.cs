using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 状态基类，所有状态共有的方法
/// </summary>
public class FSMBaseState
{
    /// <summary>
    /// 对应的指定类型，方便编写逻辑类
    /// </summary>
    public GameObject mObjEntity;
    /// <summary>
    /// 状态id
    /// </summary>
    public string mStateID;
    /// <summary>
    /// 所属状态机
    /// </summary>
    protected FSMSystem mFSMSystem;
    /// <summary>
    /// 播放动画的Animator
    /// </summary>
    protected Animator mAnimator;
    /// <summary>
    /// 转化条件 -> 目标状态id
    /// </summary>
    private Dictionary<string, string> mTransitionDic = new Dictionary<string, string>();

    public FSMBaseState(FSMSystem fsmSystem, string stateID)
    {
        mFSMSystem = fsmSystem;
        mStateID = stateID;
    }

    /// <summary>
    /// 添加转化条件
    /// </summary>
    public void AddTransition(string transition, string stateID)
    {
        // Adding the same transition again points it at the later state id.
        mTransitionDic[transition] = stateID;
    }

    /// <summary>
    /// 播放这个状态的动画
    /// </summary>
    public virtual void PlayAnim()
    {
    }

    /// <summary>
    /// 进入这个状态时这个方法执行
    /// </summary>
    public virtual void StateStart()
    {
    }

    /// <summary>
    /// 这个状态持续期间每帧执行
    /// </summary>
    public virtual void StateUpdate()
    {
    }

    /// <summary>
    /// 转化条件判断
    /// </summary>
    public virtual void TransitionReason()
    {

    }

    /// <summary>
    /// 退出这个状态时这个方法执行
    /// </summary>
    public virtual void StateEnd()
    {

    }

    /// <summary>
    /// Stores the object this state acts on; a subclass may override it to react when its owner is
    /// assigned.
    /// </summary>
    public virtual void SetEneityObj(GameObject entity)
    {
        mObjEntity = entity;
    }

    /// <summary>
    /// 根据转化条件获取状态id
    /// </summary>
    public virtual string GetStateIdByTransition(string transition)
    {
        // A transition never added gives "NullFSMStateID"; FSMSystem.TransitionFSMState compares
        // against this exact string and keeps the current state when it is returned.
        string stateID;
        if (mTransitionDic.TryGetValue(transition, out stateID))
        {
            return stateID;
        }
        return sFSMStateID.NullFSMStateID;
    }

}
