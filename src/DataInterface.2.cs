/// <summary>
/// Unified data management interface
/// </summary>
public interface DataInterface
{
    /// <summary>
    /// Load all data
    /// </summary>
    void LoadDataMgr();

    /// <summary>
    /// Save data manager
    /// </summary>
    void SaveDataMgr();
}
