/// <summary>
/// First field of stationEventOptionInfo.optionCondition ("-1" = 一般).
/// </summary>
public enum OptionConditionType
{
    一般 = 0,
    独立随机 = 1, // content: percent
    权重随机 = 2, // content: weight
    能力限定 = 3, // content: ability^compare^value
}
