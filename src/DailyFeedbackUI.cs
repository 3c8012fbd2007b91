/*
 * Daily feedback panel that can be created from its UI asset and used as a daily panel, but its
 * RenderPanel draws nothing.
 */
using UnityEngine;

public class DailyFeedbackUI : BaseUI, IDailyUIPanelUI
{

    public static DailyFeedbackUI GetNewEntity()
    {
        return UITools.GetUIEntity<DailyFeedbackUI>("DailyFeedbackUI");
    }

    public DailyFeedbackUI(GameObject _assets) : base(_assets)
    {
    }

    public void RenderPanel()
    {

    }
}
