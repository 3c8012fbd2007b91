/// <summary>
/// Saved as int in GameData.gameMode.
/// </summary>
public enum GameModeType
{
    StoryMode = 1, // 剧情模式
    FreeMode = 2, // 自由模式
}
