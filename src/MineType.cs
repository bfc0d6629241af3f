// 矿味
public enum MineType
{
    /// <summary>
    /// Starts at 1, so zero matches no ore kind.
    /// </summary>
    Gold = 1,
    Diamond,
    Ruby,
    Sapphire,
    Crystal
}

/// <summary>
/// Recourse boost
/// </summary>
public enum ResearchPromote
{
    Gold = 500,
    Diamond = 501,
    Ruby = 502,
    Sapphire = 503,
    Crystal = 504
}
