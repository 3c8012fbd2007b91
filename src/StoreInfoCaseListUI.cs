/*
 * Lists stored cases, keeping only entries with storeCount above 0. Confirm opens StoreCaseInfoUI
 * with the selected case and the whole filtered list. When that view hides, the index it reports
 * is mapped back to a page and a row here.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreInfoCaseListUI : BaseStoreInfoListUI<StoreInfoCaseListItemUI> {

    public StoreInfoCaseListUI(GameObject _assets) : base(_assets) { }

    protected override void InitData() {
        Dictionary<int, StoreCaseInfoData> dic = GameManager.GetInstance().GetStoreCaseInfoDic();
        dataList.Clear();
        foreach (var data in dic.Values) {
            if (data.storeCount > 0) {
                dataList.Add(data);
            }
        }
        // Example: 15 cases give 15 / 7 ≈ 2.14, rounded up to 3 pages; no cases give 0 pages,
        // which hides navigation.
        totalPage = Mathf.CeilToInt(dataList.Count / ((float)pageCount));
    }

    protected override void OnBtnConfirmClickHandle() {
        if (selectItem != null && selectItem.sciDA != null) {
            StoreCaseInfoUI.ShowCaseInfoUI(selectItem.sciDA, GetSciList());
            StoreCaseInfoUI.OnHide.AddListener((e) => {
                int index = StoreCaseInfoUI.GetSelectIndex();
                // Example: index 9 with pageCount 7 gives page 2, row 2.
                SetCurrPage(index / pageCount + 1);
                SetSelectItem(GetItemEntity(index % pageCount));
            });
        }
    }

    /// <summary>
    /// The list keeps dataList order, so the detail view's indexes line up with the page and row
    /// mapping above.
    /// </summary>
    private List<StoreCaseInfoData> GetSciList() {
        List<StoreCaseInfoData> listDic = new List<StoreCaseInfoData>();
        foreach (var data in this.dataList) {
            listDic.Add(data as StoreCaseInfoData);
        }
        return listDic;
    }
}
