/*
 * Builds an idle, mining and transport machine in which each state has one outgoing transition. A
 * transition that the current state does not register must leave the state unchanged. The
 * registered transitions lead through the cycle and back to idle.
 */
using Xunit;

namespace Tests
{
    public class FsmTests
    {
        [Fact]
        public void TransitionsFollowOnlyTheTransitionsAddedToTheCurrentState()
        {
            // The machine has a null owner, and idle is added first; the assertions right after
            // the ignored transition expect idle to be the current state.
            FSMSystem fsm = new FSMSystem(null);
            FSMBaseState idle = new FSMIdleState(fsm);
            idle.AddTransition(sFSMTransition.Mining, sFSMStateID.MiningFSMStateID);
            FSMBaseState mining = new FSMMiningState(fsm);
            mining.AddTransition(sFSMTransition.Transportation, sFSMStateID.TransportFSMStateID);
            FSMBaseState transport = new FSMTransportState(fsm);
            transport.AddTransition(sFSMTransition.Idle, sFSMStateID.IdleFSMStateID);
            fsm.AddFSMSate(idle);
            fsm.AddFSMSate(mining);
            fsm.AddFSMSate(transport);

            // Transportation is not a transition of the idle state.
            fsm.TransitionFSMState(sFSMTransition.Transportation);
            Assert.Equal(sFSMStateID.IdleFSMStateID, fsm.CurFSMStateID);
            // An unregistered transition looks up as NullFSMStateID.
            Assert.Equal(sFSMStateID.NullFSMStateID, idle.GetStateIdByTransition(sFSMTransition.Unloading));

            fsm.TransitionFSMState(sFSMTransition.Mining);
            Assert.Same(mining, fsm.CurFSMStateEnity);
            fsm.TransitionFSMState(sFSMTransition.Transportation);
            Assert.Same(transport, fsm.CurFSMStateEnity);
            fsm.TransitionFSMState(sFSMTransition.Idle);
            Assert.Equal(sFSMStateID.IdleFSMStateID, fsm.CurFSMStateID);
        }
    }
}
