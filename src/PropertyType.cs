// Property type enumeration
public enum PropertyType
{
    /// <summary>
    /// Values 0 to 4 cover transporters, 5 to 9 miners and 10 to 13 the elevator.
    /// </summary>
    TranExtraction = 0,   //运输提取重量
    Transporters = 1,    //减少运输员数量
    LoadperTransporter = 2, //每个运输员运输量
    LoadingSpeed = 3,  //装货速度
    WalkingSpeed = 4,  //行走速度
    MineExtraction = 5,   //矿工提取重量
    Miners = 6,           //减少矿工数量
    MinerWalkingSpeed = 7,  //矿工行走速度
    MiningSpeed = 8,  //挖矿速度
    WorkerCapacity = 9,   //每个矿工提取量
    EleExtraction = 10,   //绳子提高重量
    EleLoad = 11,          //升级电梯负载
    EleMovementSpeed = 12,  //绳子移动速度
    EleLoadingSpeed = 13,   //电梯装货速度
}
