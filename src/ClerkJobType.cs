/// <summary>
/// Manager posts. Same numbers as the departments of GameFunctionType/StoreOfficeType
/// (StoreOfficeSC casts one to the other); also managerInfo and gameTitle ids. Job 0 is none.
/// </summary>
public enum ClerkJobType
{
    首席人才官 = 11, // 人事部
    首席市场官 = 12, // 销售部
    首席设计师 = 13, // 设计部
    首席会计师 = 14, // 财务部
    首席公关官 = 15, // 公关部
}
