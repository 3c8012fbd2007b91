/*
 * Props list that chooses which props to show by game mode, computes the page count, and on
 * confirm opens the detail view for the selected row, then re-selects the matching row when that
 * view closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoPropsListUI : BaseStoreInfoListUI<StoreInfoPropsListItemUI>
{
    public StoreInfoPropsListUI(GameObject _assets) : base(_assets) { }

    protected override void InitData()
    {
        Dictionary<int, StorePropsInfoData> dic = GameManager.GetInstance().GetStorePropsInfoDic();
        dataList.Clear();
        // Story mode lists only signed props; free mode also lists unsigned props that are in
        // stock; any other mode leaves the list empty.
        if (GameManager.GetInstance().GameMode == GameModeType.StoryMode)
        {
            foreach (StorePropsInfoData item in dic.Values)
            {
                if (item.IsSign)
                    dataList.Add(item);
            }
        }
        else if (GameManager.GetInstance().GameMode == GameModeType.FreeMode)
        {
            foreach (StorePropsInfoData item in dic.Values)
            {
                if (item.IsSign || item.storeCount > 0)
                    dataList.Add(item);
            }
        }
        // Page count rounds up: 25 props with pageCount 10 gives ceil(2.5) = 3 pages.
        totalPage = Mathf.CeilToInt(dataList.Count * 1.0f / pageCount);
    }
    protected override void OnBtnConfirmClickHandle()
    {
        if (selectItem != null && selectItem.spiDA != null)
        {
            StorePropsInfoUI.ShowPropsInfoUI(selectItem.spiDA, false, GetSpiList());
            // On close, the flat index chosen in the detail view is split into page and slot:
            // index 23 with pageCount 10 gives page 23 / 10 + 1 = 3 and slot 23 % 10 = 3.
            StorePropsInfoUI.OnHide.AddListener(e => 
            {
                int index = StorePropsInfoUI.GetSelectIndex();
                SetCurrPage(index / pageCount + 1);
                SetSelectItem(GetItemEntity(index % pageCount));
            });
        }
    }
    /// <summary>
    /// Typed copy of the current list in display order, so detail-view indices match list
    /// positions.
    /// </summary>
    private List<StorePropsInfoData> GetSpiList()
    {
        List<StorePropsInfoData> list = new List<StorePropsInfoData>();
        foreach (BaseVO item in dataList)
            list.Add(item as StorePropsInfoData);
        return list;
    }
}
