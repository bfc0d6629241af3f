/// <summary>
/// Skillpoint type enumeration
/// </summary>
public enum SkillpointType
{
    // 绿色
    green = 1,
    // 红色
    red,
    // 蓝色
    blue,
      
}
