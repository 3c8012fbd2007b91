/*
 * Builds a paged list of the idea config entries whose ids the office manager returns, shown six
 * per page in a shared list view, and closes that list on confirm. InitData divides by pageCount,
 * which InitList sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IdeaListUI : CommonBaseListUI<StoreOfficeProductListItemUI>
{
    static IdeaListUI _Instance;

    public static IdeaListUI Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new IdeaListUI();
            }
            return _Instance;
        }
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        listTitle = configMgr.gameTextDic["16_13"];
        listDesc = configMgr.gameTextDic["16_14"];
        listTips = "";
    }

    protected override void InitData()
    {
        ConfigManager _ConfigManager = BaseSingle<ConfigManager>.GetInstance();

        List<string> IdeaList = BaseSingle<OfficeManager>.GetInstance().GetHasIdeaList();


        // Clearing first keeps repeated calls from appending duplicate entries.
        dataList.Clear();

        foreach (string id in IdeaList)
        {
            // Ids arrive as strings; int.Parse throws on a non-numeric id.
            dataList.Add(_ConfigManager.GetIdeaVO(int.Parse(id)));

        }
        // Float division rounds up a partial page: 13 ideas give 3 pages, and no ideas give 0.
        totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);

        SetCurrPage(1);
    }

    protected override void InitList()
    {
        listUI = CommonSignNormalSizeListUI.Instance;
        pageCount = 6;
    }

    protected override void OnBtnConfirmClickHandle()
    {
        base.OnBtnConfirmClickHandle();
        HideList();
    }
}
