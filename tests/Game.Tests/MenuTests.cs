/*
 * Starts a story game, opens the store menu, clicks each tab in order to check which page is
 * shown, then leaves through the back button.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>StoreUI's more button opens the in-game menu; each tab shows its own page and hides the last.</summary>
    [Fact]
    public void EachMenuTabShowsItsPage()
    {
        GameHost.NewStoryGame(1, false);
        GameHost.Click("StoreUI", "btnCon/btn_more");
        // Every page is looked up under this one parent, so each page name in the table must match
        // a child of panel/panelCon.
        Transform pages = GameHost.UI<BaseUI>("StoreInfoUI").transfrom.Find("panel/panelCon");
        string[,] tabs = {
            { "btn_Total", "StoreInfoTotalUI" }, { "btn_Floor", "StoreInfoFloorUI" }, { "btn_Props", "StoreInfoPropsUI" },
            { "btn_Case", "StoreInfoCaseUI" }, { "btn_Clerk", "StoreInfoClerkUI" }, { "btn_Setting", "StoreInfoSettingUI" } };
        for (int i = 0; i < tabs.GetLength(0); i++)
        {
            GameHost.Click("StoreInfoUI", "panel/btnCon/" + tabs[i, 0]);
            Assert.True(pages.Find(tabs[i, 1]).gameObject.activeSelf, tabs[i, 1]);
            // The first tab has no earlier page to check; each later click must hide the page that
            // the previous click showed.
            if (i > 0)
            {
                Assert.False(pages.Find(tabs[i - 1, 1]).gameObject.activeSelf, tabs[i - 1, 1]);
            }
        }
        GameHost.Click("StoreInfoUI", "CommonOptionBarUI/btn_back");
        Assert.True(GameHost.Shown("StoreUI"));
    }
}
