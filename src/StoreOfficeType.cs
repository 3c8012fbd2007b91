/// <summary>
/// Explicit values run 9 to 15 in sequence, and zero through 8 name no member.
/// </summary>
public enum StoreOfficeType
{
    荣誉室 = 9,
    经理室 = 10,
    人事部 = 11,
    销售部 = 12,
    设计部 = 13,
    财务部 = 14,
    公关部 = 15,
}
