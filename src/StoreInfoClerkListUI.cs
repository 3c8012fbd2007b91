/*
 * Lists every clerk with no filter. While shown, it redraws the selected row when a CLERK_RENAME
 * event arrives. Confirm opens ClerkInfoUI with the selected clerk and the whole list.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreInfoClerkListUI : BaseStoreInfoListUI<StoreInfoClerkListItemUI> {

    public StoreInfoClerkListUI(GameObject _assets) : base(_assets) { }

    protected override void AddListener() {
        base.AddListener();
        // base.AddListener first calls the virtual RemoveListener, which runs the override below,
        // so the event handler is never registered twice.
        EventManager.GetInstance().AddListener("CLERK_RENAME", OnClerkRenameHandle);
    }

    protected override void RemoveListener() {
        base.RemoveListener();
        EventManager.GetInstance().RemoveListener("CLERK_RENAME", OnClerkRenameHandle);
    }

    private void OnClerkRenameHandle(EventData e) {
        if (selectItem != null) {
            // Only the selected row is redrawn, from its own clerkDA.
            selectItem.SetData(selectItem.clerkDA);
        }
    }

    protected override void InitData() {
        Dictionary<int, ClerkData> dic = GameManager.GetInstance().GetClerkDic();
        dataList.Clear();
        foreach (var data in dic.Values) {
            dataList.Add(data);
        }
        // Example: 8 clerks give 8 / 7 ≈ 1.14, rounded up to 2 pages.
        totalPage = Mathf.CeilToInt(dataList.Count / ((float)pageCount));
    }

    protected override void OnBtnConfirmClickHandle() {
        if (selectItem != null && selectItem.clerkDA != null) {
            ClerkInfoUI.ShowClerkInfoUI(selectItem.clerkDA, GetClerkList());
            ClerkInfoUI.OnHide.AddListener((e) => {
                int index = ClerkInfoUI.GetSelectIndex();
                // Example: index 7 with pageCount 7 gives page 2, row 0.
                SetCurrPage(index / pageCount + 1);
                SetSelectItem(GetItemEntity(index % pageCount));
            });
        }
    }

    /// <summary>
    /// Same order as dataList, so indexes from ClerkInfoUI map straight back to pages.
    /// </summary>
    private List<ClerkData> GetClerkList() {
        List<ClerkData> listDic = new List<ClerkData>();
        foreach (var data in this.dataList) {
            listDic.Add(data as ClerkData);
        }
        return listDic;
    }
}
