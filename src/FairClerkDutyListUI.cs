/*
 * Lists the clerks of the player's own fair store page by page. On confirm, it passes the selected
 * clerk to FairDutyUI and hides this list until that screen's OnHide fires.
 */
using UnityEngine;

/// <summary>
/// 当班人员列表
/// </summary>
public class FairClerkDutyListUI : ClerkBaseListUI<FairClerkDutyListItemUI>
{
    #region 单例
    private static FairClerkDutyListUI _Instance;
    public static FairClerkDutyListUI Instance
    {
        get
        {
            if (_Instance == null)
            {
                // Created lazily on first access.
                _Instance = new FairClerkDutyListUI();
            }
            return _Instance;
        }
    }
    #endregion

    protected override void RenderUIText()
    {
        base.RenderUIText();

        listTitle = configMgr.gameTextDic["16_7"];
        listDesc = configMgr.gameTextDic["16_8"];
        listTips = configMgr.gameTextDic["16_9"];
    }

    protected override void InitData()
    {
        dataList.Clear();
        foreach (ClerkData item in FairManager.GetInstance().GetMyFairStoreData().clerkList)
        {
            dataList.Add(item);
        }
        // The float cast keeps the fraction before rounding up. For example, 7 clerks with
        // pageCount 5 gives 1.4, which becomes 2 pages, and no clerks gives 0.
        totalPage = Mathf.CeilToInt(((float)dataList.Count) / pageCount);
        SetCurrPage(1);
    }

    protected override void OnBtnConfirmClickHandle()
    {
        if (selectItem != null)
        {
            listUI.HideUI();
            ClerkData clerkDA = selectItem.clerkDA;
            FairDutyUI.ShowFairDutyUI(clerkDA);
            // When the duty screen hides, reshow the list and re-render the selected item with the
            // clerk captured above.
            FairDutyUI.OnHide.AddListener((e) =>
            {
                listUI.ShowUI();
                selectItem.SetData(clerkDA);
                SetPanelTipsActive(true);
            });
        }
    }
}
