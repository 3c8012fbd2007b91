/// <summary>
/// First field of stationEventOptionInfo.function.
/// </summary>
public enum StationEventOptionFunctionType
{
    固定概率成功 = 1,
    按属性随概率 = 2,
    触发战斗 = 3,
    触发购物 = 4,
}
