/// <summary>
/// Manager type enumeration
/// </summary>
public enum EManagerType
{
    Shaft = 0,
    Elevator,
    Warehouse,
}

/// <summary>
/// Manager buff type enumeration
/// </summary>
public enum EManagerBufKind
{
    /// <summary>
    /// Values are explicit, so members can be reordered without renumbering.
    /// </summary>
    LoadingSpeed   = 0,
    UpgradeCost    = 1,
    MovementSpeed  = 2,
    MiningSpeed    = 3
}
