/// <summary>
/// Finite State Machine (FSM)
/// </summary>
public static class sFSMStateID
{
	/// <summary>
	/// Each state ID ends in FSMStateID and each transition name ends in FSMT, so the two sets of
	/// strings never share a value.
	/// </summary>
	public const string NullFSMStateID        = "NullFSMStateID";
	public const string IdleFSMStateID        = "IdleFSMStateID";
    public const string MiningFSMStateID      = "MiningFSMStateID";  
	public const string TransportFSMStateID   = "TransportFSMStateID";
	public const string UnloadFSMStateID      = "UnloadFSMStateID";
}

public static class sFSMTransition
{
	/// <summary>
	/// Names do not always match their states: Transportation maps to TransportationFSMT, while the
	/// state is TransportFSMStateID.
	/// </summary>
	public const string Null                 = "NullFSMT";
	public const string Idle                 = "IdleFSMT";
	public const string Mining               = "MiningFSMT";
	public const string Transportation       = "TransportationFSMT";
	public const string Unloading            = "UnloadingFSMT";																
}																
