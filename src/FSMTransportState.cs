using UnityEngine;

public class FSMTransportState : FSMBaseState
{
    public FSMTransportState(FSMSystem fsmSystem)
        : base(fsmSystem, sFSMStateID.TransportFSMStateID)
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
        // Clears every earlier flag except Unload before raising Transport.
        mAnimator.SetBool("Idle", false);
        mAnimator.SetBool("Run", false);
        mAnimator.SetBool("Mining", false);
        mAnimator.SetBool("Transport", true);
    }

    /// <summary>
    /// 상태를 전이시킬 조건을 여기에서 작성한다.
    /// </summary>
    public override void TransitionReason()
    {
        // Always goes to unloading. The IdleFSMT and MiningFSMT transitions registered for this
        // state are not fired here.
        mFSMSystem.TransitionFSMState(sFSMTransition.Unloading);
    }
}
