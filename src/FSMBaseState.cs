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
        // FSMSystem.TransitionFSMState compares against this exact string and keeps the current
        // state when it is returned.
        return "NullFSMStateID";
    }

}
