/// <summary>
/// Defines the boost kinds and a view-refresh callback that receives a BoostItem.
/// </summary>
public enum EBoost
{
    LastForAPeriod = 0,
    AddValueAtOnce = 1,
}

public delegate void ViewRefreshHandler(BoostItem item);
