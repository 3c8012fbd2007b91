/// <summary>
/// Logic field of visitor conditions 501/503/514/515: all listed (与) or any (或).
/// </summary>
public enum ConditionLogicType
{
    与 = 1,
    或 = 2,
}
