/// <summary>
/// Unlockable functions, kept as ints in the save. Departments share StoreOfficeType's
/// numbers, and ClerkJobType's for the five with a manager.
/// </summary>
public enum GameFunctionType
{
    楼层 = 1,
    外出 = 2,
    办公室 = 3,
    经理室 = 10,
    人事部 = 11,
    销售部 = 12,
    设计部 = 13,
    财务部 = 14,
    公关部 = 15,
}
