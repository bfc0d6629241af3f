/*
 * Gives a miner GameObject a four-state FSM (idle, mining, transport, unload). The FSM is wired in
 * Start and advanced every frame in Update.
 */
using UnityEngine;

public class MinerEntiry : MonoBehaviour
{
    FSMSystem fsmSystem
    {
        get;
        set;
    }

    void Start()
    {
        fsmSystem = new FSMSystem(this.gameObject);

        // Each AddTransition maps a transition to a target state for this source state. Transport
        // accepts Idle, Unloading and Mining, and each other state accepts one transition.
        FSMBaseState idleState = new FSMIdleState(fsmSystem);
        idleState.AddTransition(sFSMTransition.Mining, sFSMStateID.MiningFSMStateID);

        FSMBaseState miningState = new FSMMiningState(fsmSystem);
        miningState.AddTransition(sFSMTransition.Transportation, sFSMStateID.TransportFSMStateID);

        FSMBaseState transportState = new FSMTransportState(fsmSystem);
        transportState.AddTransition(sFSMTransition.Idle, sFSMStateID.IdleFSMStateID);
        transportState.AddTransition(sFSMTransition.Unloading, sFSMStateID.UnloadFSMStateID);
        transportState.AddTransition(sFSMTransition.Mining, sFSMStateID.MiningFSMStateID);

        FSMBaseState unloadState = new FSMUnloadState(fsmSystem);
        unloadState.AddTransition(sFSMTransition.Transportation, sFSMStateID.TransportFSMStateID);

        fsmSystem.AddFSMSate(idleState);
        fsmSystem.AddFSMSate(miningState);
        fsmSystem.AddFSMSate(transportState);
        fsmSystem.AddFSMSate(unloadState);
    }

    /// <summary>
    /// Unity calls Start before the first Update, so fsmSystem is already built when UpdateSystem
    /// runs.
    /// </summary>
    void Update()
    {
        fsmSystem.UpdateSystem();
    }
}
