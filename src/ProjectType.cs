/// <summary>
/// projectInfo.type.
/// </summary>
public enum ProjectType
{
    销售目标 = 1,
    楼层主题目标 = 2,
}
