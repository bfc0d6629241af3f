using UnityEngine;

/// <summary>
/// 数据类接口
/// Unified data management interface
/// </summary>
public interface DataInterface
{
    /// <summary>
    /// Load all data
    /// Reads this manager's state from UserDefault.
    /// </summary>
    void LoadDataMgr();
    /// <summary>
    /// Save data manager
    /// Writes this manager's state to UserDefault.
    /// </summary>
    void SaveDataMgr();
}
