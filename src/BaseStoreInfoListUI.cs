/*
 * Pages a list of data records into a pool of reusable row widgets, one page of pageCount rows at
 * a time, with previous, next and confirm buttons. ShowUI wires the buttons, lets a subclass fill
 * dataList and totalPage in InitData, then renders page 1. HideUI unwires the buttons and clears
 * the data. Rows are built on demand by GetItemEntity and kept in itemList for later pages, so
 * rows past the current page are hidden rather than destroyed. The current selection lives in
 * selectItem and is reset to the first row on every page change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BaseStoreInfoListUI<T> : BaseCustomUI where T : CommonBaseListItemUI {

    /// <summary>
    /// Rows per page, and also the stride that maps a page number to a start index in dataList.
    /// </summary>
    protected int pageCount = 7;
    private RectTransform itemCon;
    private Button btn_confirm;
    private Button btn_prePage;
    private Button btn_nextPage;
    protected List<BaseVO> dataList;
    /// <summary>
    /// Row pool, which only grows; row i shows dataList entry (currPage - 1) * pageCount + i.
    /// </summary>
    private List<CommonBaseListItemUI> itemList;
    /// <summary>
    /// totalPage is set by subclasses in InitData; currPage counts from 1.
    /// </summary>
    protected int totalPage, currPage;
    protected T selectItem;

    public BaseStoreInfoListUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI() {
        base.InitUI();
        itemCon = base.GetComponentByChild<RectTransform>("itemCon");
        RectTransform bottom = base.GetComponentByChild<RectTransform>("bottomCon");
        btn_confirm = UIUtility.GetComponentByChild<Button>(bottom, "btn_confirm");
        btn_prePage = UIUtility.GetComponentByChild<Button>(bottom, "btn_prePage");
        btn_nextPage = UIUtility.GetComponentByChild<Button>(bottom, "btn_nextPage");
        dataList = new List<BaseVO>();
        itemList = new List<CommonBaseListItemUI>();
    }

    protected override void RenderUIText() {
        base.RenderUIText();
        Transform obj = btn_confirm.transform.Find("Text");
        obj.GetComponent<Text>().text = configMgr.gameTextDic["b_1"];
    }

    public override void ShowUI() {
        base.ShowUI();
        AddListener();
        // InitData must run before SetCurrPage, because SetCurrPage reads dataList and totalPage.
        InitData();
        SetCurrPage(1);
    }

    public override void HideUI() {
        base.HideUI();
        RemoveListener();
        dataList.Clear();
    }

    protected override void AddListener() {
        // Removing first keeps a handler from being registered twice when AddListener runs again
        // before HideUI.
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener() {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnPrePageClickHandle() {
        UITools.PlayBtnClickSFX();
        if (currPage > 1) {
            SetCurrPage(currPage - 1);
        }
    }

    private void OnBtnNextPageClickHandle() {
        UITools.PlayBtnClickSFX();
        if (currPage < totalPage) {
            SetCurrPage(currPage + 1);
        }
    }

    protected virtual void OnBtnConfirmClickHandle() {
        UITools.PlayBtnClickSFX();
    }

    protected virtual void InitData() { }

    protected virtual void SetCurrPage(int p) {
        currPage = p;
        // Example: page 3 with pageCount 7 starts at index 14 and shows entries 14 to 20, or fewer
        // if the list ends sooner.
        int startIndex = (currPage - 1) * pageCount;
        // The clamp keeps a page number of 0 or below from producing a negative index.
        startIndex = Mathf.Max(startIndex, 0);
        BaseVO data;
        T item;
        int i = 0, count = 0;
        for (i = 0; i < pageCount; i++) {
            // The loop stops when the data runs out, so count ends as the number of rows actually
            // filled.
            if (dataList.Count <= i + startIndex) {
                break;
            }
            data = dataList[i + startIndex];
            item = GetItemEntity(i);
            item.ShowUI();
            item.SetSelect(false);
            RenderItem(item, data);
            AddItemClickListener(item);
            count++;
        }
        // Hides pooled rows left over from a longer page shown earlier.
        for (i = count; i < itemList.Count; i++) {
            itemList[i].HideUI();
        }
        // With one page or none, both navigation buttons are hidden; otherwise each is disabled at
        // its own end of the range.
        if (totalPage > 1) {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
            if (currPage <= 1) {
                btn_prePage.interactable = false;
            }
            if (currPage >= totalPage) {
                btn_nextPage.interactable = false;
            }
        } else {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }

        // Clearing first removes the highlight from whatever row was selected before.
        SetSelectItem(null);
        // Any data at all selects the first pooled row and enables confirm; an empty list leaves
        // confirm disabled.
        if (dataList.Count > 0) {
            SetSelectItem(itemList[0] as T);
            btn_confirm.interactable = true;
        } else {
            btn_confirm.interactable = false;
        }
    }

    protected virtual void SetSelectItem(T item) {
        if (selectItem != null) {
            selectItem.SetSelect(false);
        }
        selectItem = item;
        if (selectItem != null) {
            selectItem.SetSelect(true);
        }
    }

    protected virtual void RenderItem(T item, BaseVO data) {
        item.SetData(data);
    }

    private void AddItemClickListener(T item) {
        // Reused rows keep earlier handlers, so they are cleared first, leaving one handler bound
        // to this row.
        item.OnClick.RemoveAllListener();
        item.OnClick.AddListener((e) => {
            if (selectItem != item) {
                SetSelectItem(item);
            }
        });
    }

    public T GetItemEntity(int index) {
        T item;
        // SetCurrPage requests indexes in ascending order from 0, so a missing index equals
        // itemList.Count and the new row lands at that position.
        if (index >= itemList.Count) {
            System.Type cls = typeof(T);
            // The prefab is loaded from "UI/" plus the item type's name, and T needs a constructor
            // taking that GameObject.
            GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("UI/" + cls.Name));
            item = System.Activator.CreateInstance(cls, new object[] { obj }) as T;
            itemList.Add(item);
            item.SetParent(itemCon);
        } else {
            item = itemList[index] as T;
        }
        return item;
    }
}
