using UnityEngine;
public class FSMMiningState : FSMBaseState
{
    public FSMMiningState(FSMSystem fsmSystem)
        : base(fsmSystem, sFSMStateID.MiningFSMStateID)
    {

    }

    public override void StateStart()
    {

    }

    /// <summary>
    /// AI의 Update 함수와 동일하다.
    /// </summary>
    public override void StateUpdate()
    {

    }

    /// <summary>
    /// 상태 종료후 실행
    /// </summary>
    public override void StateEnd()
    {
    }


    /// <summary>
    /// 상태에 맞는 animaiton 호출
    /// </summary>
    public override void PlayAnim()
    {        
        // Transport and Unload are left untouched by this state.
        mAnimator.SetBool("Idle", false);
        mAnimator.SetBool("Run", false);
        mAnimator.SetBool("Mining", true);
    }

    /// <summary>
    /// 상태를 전이시킬 조건을 여기에서 작성한다.
    /// </summary>
    public override void TransitionReason()
    {
        // Fires unconditionally, so mining hands over to transport on the first check.
        mFSMSystem.TransitionFSMState(sFSMTransition.Transportation);
    }
}
