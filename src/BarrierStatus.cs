/// <summary>
/// Barrier status enumeration
/// </summary>
public enum BarrierStatus
{
    /// <summary>
    /// Locked is zero, so a default-initialized status reads as Locked.
    /// </summary>
    Locked = 0,
    Unlocking = 1,
    Finish = 2,
}

/// <summary>
/// Barrier status change event
/// </summary>
public delegate void BarrierStatusHandler(BarrierStatus status);
