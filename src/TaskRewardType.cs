/// <summary>
/// Values run 1 to 3, then 6 to 8, and 0, 4 and 5 name no member.
/// </summary>
public enum TaskRewardType
{
    现金 = 1,
    铜钱 = 2,
    设施 = 3,
    获得教材 = 6,
    获得设计图 = 7,
    获得企划书 = 8,
}
