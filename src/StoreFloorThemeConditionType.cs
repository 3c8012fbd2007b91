/// <summary>
/// Condition kinds have explicit values 1 to 11 with no gaps, and zero names no member.
/// </summary>
public enum StoreFloorThemeConditionType
{
    顾客比例 = 1,
    指定设施 = 2,
    指定类型的设施 = 3,
    已上架的等级的商品 = 4,
    楼层人气 = 5,
    商品售价 = 6,
    签约的供应商 = 7,
    楼层商品的供应商数量 = 8,
    楼层组合商品的数量 = 9,
    设置财务卡 = 10,
    设置最高一层 = 11,
}
