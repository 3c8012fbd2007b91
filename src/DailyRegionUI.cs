/*
 * Daily region panel that can be created from its UI asset and used as a daily panel, but its
 * RenderPanel draws nothing.
 */
using UnityEngine;

public class DailyRegionUI : BaseUI, IDailyUIPanelUI
{

    public static DailyRegionUI GetNewEntity()
    {
        return UITools.GetUIEntity<DailyRegionUI>("DailyRegionUI");
    }

    public DailyRegionUI(GameObject _assets) : base(_assets)
    {
    }

    public void RenderPanel()
    {
    }
}
