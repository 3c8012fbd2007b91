/// <summary>
/// Brainstorm outcomes; saved as int text keys in StoreOfficeDesignData.rateDic.
/// </summary>
public enum ClerkDesignType
{
    主题企划 = 1,
    培训教材 = 2,
    设施图纸 = 3,
    失败 = 4,
}
