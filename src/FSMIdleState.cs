using UnityEngine;

public class FSMIdleState : FSMBaseState
{
    public FSMIdleState(FSMSystem fsmSystem)
        : base(fsmSystem, sFSMStateID.IdleFSMStateID)
    { }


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
        // Only Run and Idle are reset here. Flags set by other states stay as they are.
        mAnimator.SetBool("Run", false);
        mAnimator.SetBool("Idle", true);
    }    

    /// <summary>
    /// 상태를 전이시킬 조건을 여기에서 작성한다.
    /// </summary>
    public override void TransitionReason()
    {
        // Idle ends once the entity passes x = 10. MiningFSMT is registered in MinerEntiry and
        // leads to MiningFSMStateID.
        if (mFSMSystem.EntityObj.transform.position.x > 10)
        {
            if (mFSMSystem == null)
            {
                Debug.Log("目标状态机为空");
                return;
            }
            mFSMSystem.TransitionFSMState(sFSMTransition.Mining);
        }        
    }

}
