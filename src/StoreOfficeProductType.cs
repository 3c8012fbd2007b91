/// <summary>
/// Explicit values run 0 to 3, so the default value of this enum is 全部.
/// </summary>
public enum StoreOfficeProductType
{
    全部 = 0,
    主题 = 1,
    图纸 = 2,
    教材 = 3,
}
