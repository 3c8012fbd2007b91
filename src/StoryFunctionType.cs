/// <summary>
/// Values are -1, then 1 to 4, so zero has no name, unlike -1.
/// </summary>
public enum StoryFunctionType
{
    过场 = -1,

    剁手节 = 1,
    小店计划 = 2,
    还钱 = 3,
    火车站任务 = 4,
}
