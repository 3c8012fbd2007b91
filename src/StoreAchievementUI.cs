/*
 * Shows every configured honor in pages of item slots, a detail panel for the selected honor, and
 * an overall unlock-progress bar. InitUI creates the slots once, copies the honor config values,
 * sorts them by index and fixes the page count. Each ShowUI jumps to page 1, which fills the slots
 * and selects the first one. Clicking a slot selects it through that slot's OnClick. HideUI clears
 * the selection, returns the option bar to the pool, and fires the static OnHide once before
 * dropping its listeners.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;


public class StoreAchievementUI : BaseCustomUI {
    #region EVENT
    /// <summary>
    /// Static, so one listener list is shared by every instance; HideUI clears it after firing, so
    /// a subscriber must re-register on each opening.
    /// </summary>
    static EventDispatcher<EventData> onHideDispatcher;
    public static EventDispatcher<EventData> OnHide {
        get {
            if (onHideDispatcher == null) {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return StoreAchievementUI.onHideDispatcher;
        }
    }
    #endregion

    #region UIVAR
    public const string UIName = "StoreAchievementUI";
    Text txt_department;
    Text txt_1;

    Button btn_prePage;
    Button btn_nextPage;

    Text txt_name;
    Text txt_desc;

    AchievementItemUI itemUI;

    Transform itemCon;

    Text txt_progress;
    Image img_progress;

    CommonOptionBarUI opBarUI;
    #endregion

    #region OTHER
    

    List<HonorVO> dataList;
    List<StoreAchievementItemUI> itemList;

    StoreAchievementItemUI selectItem;



    #region PAGE
    /// <summary>
    /// Also the number of slot objects built in InitUI, so itemList has exactly pageCount entries;
    /// changing it after InitUI would break SetCurrPage's indexing.
    /// </summary>
    protected int pageCount = 20;
    protected int totalPage;
    protected int currPage;
    #endregion

    #endregion


    public StoreAchievementUI(GameObject _assets) : base(_assets) {
    }

    protected override void InitUI() {
        base.InitUI();

        txt_department = transfrom.Find("txt_department").GetComponent<Text>();


        btn_prePage = transfrom.Find("btn_prePage").GetComponent<Button>();
        btn_nextPage = transfrom.Find("btn_nextPage").GetComponent<Button>();

        txt_name = transfrom.Find("txt_name").GetComponent<Text>();
        txt_desc = transfrom.Find("txt_desc").GetComponent<Text>();
        itemUI = AchievementItemUI.GetNewEntity();
        itemUI.SetParent(transfrom.Find("HonorItemUI"));
        itemUI.transfrom.anchoredPosition = Vector2.zero;
        itemUI.transfrom.localScale = Vector3.one;

        itemCon = transfrom.Find("itemCon");


        txt_1 = transfrom.Find("progress").Find("txt_1").GetComponent<Text>();
        txt_progress = transfrom.Find("progress").Find("txt_progress").GetComponent<Text>();
        img_progress = transfrom.Find("progress").Find("img_progress").GetComponent<Image>();


        // Slots are built once and reused for every page; only their data changes when paging.
        itemList = new List<StoreAchievementItemUI>();
        for (int i = 0; i < pageCount; i++) {
            StoreAchievementItemUI item = StoreAchievementItemUI.GetNewEntity();
            item.SetParent(itemCon);
            itemList.Add(item);
            AddItemListener(item);
        }


        // The copy is sorted with Compare, so the order is by each honor's index field and not by
        // dictionary order.
        dataList = new List<HonorVO>(BaseSingle<ConfigManager>.GetInstance().honorDic.Values);
        dataList.Sort(Compare);

        // Rounds up so a partial page still counts, e.g. 45 honors / 20 = 2.25 → 3 pages; with no
        // honors totalPage is 0.
        totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
    }
    protected override void RenderUIText() {
        base.RenderUIText();
        txt_department.text = configMgr.gameTextDic["23_22"];
        txt_1.text = configMgr.gameTextDic["23_23"];

    }

    public override void ShowUI() {
        base.ShowUI();
        // AddListener removes the handlers first, so showing the screen repeatedly does not stack
        // duplicate page handlers.
        AddListener();
        // The option bar is created once per opening and recycled in HideUI, which also nulls the
        // field so the next ShowUI builds a fresh one.
        if (opBarUI == null) {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(this.transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }



        SetCurrPage(1);



        // Unlocked count over all configured honors, e.g. 9 of 45 gives 0.2, drawn as fill 0.2 and
        // "20%".
        float rate = (float)BaseSingle<GlobalDataManager>.GetInstance().UnLockHonorList.Count / (float)dataList.Count;
        img_progress.fillAmount = rate;
        txt_progress.text = Mathf.RoundToInt(rate * 100) + "%";
    }

    public override void HideUI() {
        base.HideUI();
        RemoveListener();
        // Deselects before hiding so the highlight is not left on a slot when the screen reopens.
        SetSelectItem(null);

        if (opBarUI != null) {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        // Subscribers are notified once and then cleared, so each listener fires for a single
        // close only.
        if( onHideDispatcher!=null){
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    protected override void AddListener() {
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }

    protected override void RemoveListener() {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }
    void OnBtnBackClickHandle() {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    void OnBtnPrePageClickHandle() {
        UITools.PlayBtnClickSFX();
        // Bounds are checked here because the button's interactable state is also set by
        // SetCurrPage; clicks beyond the first or last page are ignored.
        if (currPage > 1) {
            SetCurrPage(currPage - 1);
        }
    }

    void OnBtnNextPageClickHandle() {
        UITools.PlayBtnClickSFX();
        if (currPage < totalPage) {
            SetCurrPage(currPage + 1);
        }
    }

    #region API

    /// <summary>
    /// Maps page p to the data window starting at (p-1)*pageCount; e.g. page 3 starts at 40, so
    /// with 45 honors slots 0–4 show items 40–44 and slots 5–19 get null and appear empty. The Max
    /// clamp turns a page below 1 into index 0.
    /// </summary>
    void SetCurrPage(int p) {
        currPage = p;
        int index= (currPage - 1) * pageCount;
        index = Mathf.Max(index, 0);

        for (int i = 0; i < pageCount; i++) {
            if (dataList.Count > i + index) {
                HonorVO vo = dataList[i + index];
                itemList[i].SetData(vo);
            } else {
                itemList[i].SetData(null);
            }

        }


        //页码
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

        // Every page change selects the first slot, so the detail panel always reflects the
        // current page.
        SetSelectItem(itemList[0]);
    }


    void AddItemListener(StoreAchievementItemUI item) {
        // The lambda captures this particular slot, so each slot's click selects itself even
        // though the event data is null.
        item.OnClick.AddListener((e) => {
            SetSelectItem(item);

        });
    }


    /// <summary>
    /// Passing null only clears the highlight and leaves the detail panel as it was.
    /// </summary>
    void SetSelectItem(StoreAchievementItemUI item) {
        if (selectItem != null) {
            selectItem.SetSelect(false);
        }
        selectItem = item;
        if( selectItem !=null){
            selectItem.SetSelect(true);

            itemUI.SetData(item.hVO);


            // The description is always shown, but the name stays masked with grey question marks
            // until the honor has been obtained.
            txt_desc.text = item.hVO.desc;

            if (item.hVO.IsGet) {
                txt_name.text = item.hVO.name;
            }else{
                txt_name.text = "<color=#aaaaaa>?????</color>";
            }
           
        }
    }



    #endregion




    /// <summary>
    /// Null entries sort before any honor, two nulls are equal, and non-null honors are ordered
    /// ascending by index.
    /// </summary>
    public int Compare(HonorVO x, HonorVO y) {
        if (x == null) {
            if (y == null) {
                return 0;
            } else {
                return -1;
            }
        }
        else {
            if (y == null) {
                return 1;
            }
            else {
                int retval = x.index.CompareTo(y.index);
                return retval;
            }
        }
    }
}
