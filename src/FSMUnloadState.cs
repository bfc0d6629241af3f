using UnityEngine;

public class FSMUnloadState : FSMBaseState
{
    public FSMUnloadState(FSMSystem fsmSystem)
        : base(fsmSystem, sFSMStateID.UnloadFSMStateID)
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
        mAnimator.SetBool("Idle", false);
        mAnimator.SetBool("Run", false);
        mAnimator.SetBool("Mining", false);
        mAnimator.SetBool("Transport", false);
        mAnimator.SetBool("Unload", true);
    }

    /// <summary>
    /// 상태를 전이시킬 조건을 여기에서 작성한다.
    /// </summary>
    public override void TransitionReason()
    {
       // Unloading always returns to transport, so as written these states keep cycling between
       // transport and unload.
       mFSMSystem.TransitionFSMState(sFSMTransition.Transportation);
    }
}
