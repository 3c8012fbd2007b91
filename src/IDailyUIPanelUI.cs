/// <summary>
/// 日报里的一页（收入、反馈、店员、区域）
/// </summary>
public interface IDailyUIPanelUI
{
    void RenderPanel();
}
