/// <summary>
/// Three levels have explicit values 1 to 3, and zero names no level.
/// </summary>
public enum StoryDifficultyType
{
    轻松 = 1,
    普通 = 2,
    困难 = 3,
}
