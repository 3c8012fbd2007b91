/// <summary>
/// Mini games, one per MiniGameUI_typeN.
/// </summary>
public enum MiniGameType
{
    左右浮标 = 1,
    上下浮标 = 2,
    打架 = 3,
    打地鼠 = 4,
    翻牌 = 5,
}
