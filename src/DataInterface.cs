using UnityEngine;

/// <summary>
/// 数据类接口
/// </summary>
public interface DataInterface
{
    /// <summary>
    /// Reads this manager's state from UserDefault.
    /// </summary>
    void LoadDataMgr();
    /// <summary>
    /// Writes this manager's state to UserDefault.
    /// </summary>
    void SaveDataMgr();
}
