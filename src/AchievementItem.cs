/// <summary>
/// Holds one achievement definition together with its live progress. The constructor casts the
/// numeric type to AchievementType and parses the target count string into a BigNumber, while
/// completed and state are public fields changed at runtime. SetState assigns only when the new
/// state differs, so repeating a state is a no-op.
/// </summary>
public class AchievementItem {

    private int _id;

    private AchievementType _type;
    private BigNumber _count;
    private int _reward;

    private bool _needAd;
    //完成的进度
    public BigNumber completed = new BigNumber();
    //是否完成
    public AchievementState state = AchievementState.UNCOMPLETED;

    public AchievementItem(int id, int type, string count, int reward, bool needAd)
    {
         _id = id;
        _type = (AchievementType)type;
        _count = new BigNumber(count);
         _reward =reward;
        _needAd = needAd;
    }
    public int id
    {
        get{ return _id; }
    }
     public AchievementType type {
        get{ return _type; }
    }
    //目标数量
    public BigNumber count {
        get{ return _count; }
    }
    //奖励钻石数量
    public int reward
    {
        get { return _reward; }
    }
    //是否需要广告
    public bool needAd{ get{ return _needAd; } }

    public void SetState(AchievementState _state)
    {
        if (_state != state)
        {
            state = _state;
        }
    }


}
