/// <summary>
/// Compare ids in condition strings; CompareString reads gameTitle 70 + value.
/// </summary>
public enum ConditionCompareType
{
    等于 = 1,
    不等于 = 2,
    大于等于 = 3,
    小于等于 = 4,
}
