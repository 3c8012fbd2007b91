/*
 * Popup that lists shelf-register records two per page and lets the user select one. From there
 * the user can confirm it, create or modify its props list in the DIY UI, clear it, or save a
 * props list passed in by the caller into it. Static entry points reach the single instance that
 * InitUI stores in Instance. Callers subscribe to the static OnSelect and OnHide dispatchers and
 * read GetSelectData when OnSelect fires. Button and option-bar states are always recomputed from
 * the selected record's IsCreated flag and from whether onCasePropsList is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PropsShelfRegisterUI : BaseCustomUI
{
    /// <summary>
    /// Assigned at the end of InitUI. The static members dereference it without a check, so they
    /// need the UI to have been built first; ShowPropsShelfRegisterUI does this through UIManager
    /// before touching it.
    /// </summary>
    private static PropsShelfRegisterUI Instance;

    /// <summary>
    /// 注册UI
    /// </summary>
    /// <param name="propsList"></param>
    public static void ShowPropsShelfRegisterUI(List<int> propsList)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.onCasePropsList = propsList;
        // Instance exists only after ShowUI, so the page is drawn again with this shelf's list (it shows the save option).
        Instance.RenderPanel();
    }

    /// <summary>
    /// 当选中时
    /// </summary>
    public static EventDispatcher<EventData> OnSelect
    {
        // Created lazily and kept in a static, so listeners can be added before the UI has ever
        // been built.
        get
        {
            if (onSelectDispatcher == null)
            {
                onSelectDispatcher = new EventDispatcher<EventData>();
            }
            return onSelectDispatcher;
        }
    }

    /// <summary>
    /// 当隐藏时
    /// </summary>
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    /// <summary>
    /// HideUI removes all listeners of the hide dispatcher after firing it, so subscribers must
    /// re-add them for each showing.
    /// </summary>
    private static EventDispatcher<EventData> onSelectDispatcher;
    private static EventDispatcher<EventData> onHideDispatcher;

    /// <summary>
    /// 获得选中数据
    /// </summary>
    /// <returns></returns>
    public static PropsShelfRegisterData GetSelectData()
    {
        PropsShelfRegisterData psrDA = null;
        if (Instance.selectItem != null)
        {
            psrDA = Instance.selectItem.psrDA;
        }
        return psrDA;
    }

    public const string UIName = "PropsShelfRegisterUI";
    /// <summary>
    /// A non-null list enables the save option for records that are not yet created. HideUI does
    /// not reset it.
    /// </summary>
    public List<int> onCasePropsList;

    /// <summary>
    /// Items per page and the size of the item pool built in InitUI. Pages are CeilToInt(count /
    /// pageCount), so 5 records give 3 pages.
    /// </summary>
    private int pageCount = 2;

    private Text txt_title;
    private Transform itemCon;
    private Button btn_confirm;
    private Button btn_create;
    private Button btn_nextPage;
    private Button btn_prePage;
    private Text txt_page;

    private Dictionary<string, Action> opBarHandleDic;
    private CommonOptionBarUI opBarUI;

    private List<PropsShelfRegisterData> dataList;
    private List<PropsShelfRegisterItemUI> itemList;
    private PropsShelfRegisterItemUI selectItem;

    private int currPage;
    private int totalPage;

    private string panelText;
    private string btnText1;
    private string btnText2;
    private string btnText3;

    public PropsShelfRegisterUI(GameObject _assets) : base(_assets)
	{
	}
	protected override void InitUI()
	{
		base.InitUI();

        Transform panel = transfrom.Find("panel");

        txt_title = panel.Find("txt_title").GetComponent<Text>();

        itemCon = panel.Find("itemCon");

        btn_confirm = panel.Find("btn_confirm").GetComponent<Button>();

        btn_create = panel.Find("btn_create").GetComponent<Button>();

        // panel is reused to point at pageCon, so the following lookups are relative to it.
        panel = panel.Find("pageCon");
        btn_nextPage = panel.Find("btn_nextPage").GetComponent<Button>();
        btn_prePage = panel.Find("btn_prePage").GetComponent<Button>();
        txt_page = panel.Find("txt_page").GetComponent<Text>();

        itemList = new List<PropsShelfRegisterItemUI>();
        // The item views are created once and reused for every page; SetCurrPage hides the ones
        // past the end of the data.
        for (int i = 0; i < pageCount; i++)
        {
            PropsShelfRegisterItemUI itemUI = PropsShelfRegisterItemUI.GetNewEntity();
            itemUI.SetParent(itemCon);
            itemUI.HideUI();
            AddItemClickListener(itemUI);
            itemList.Add(itemUI);
        }

        opBarHandleDic = new Dictionary<string, Action>();

        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        panelText = configMgr.gameTextDic["19_12"];
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_33"];
        btn_create.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_34"];

        btnText1 = configMgr.gameTextDic["b_35"];
        btnText2 = configMgr.gameTextDic["b_36"];
        // Unlike the other labels, this one is a literal and does not come from the text table.
        btnText3 = "保存货架目录";

        // Handlers are keyed by their displayed text, and SetButtonActive addresses buttons by the
        // same strings. Clearing first keeps a second RenderUIText run from adding duplicate keys,
        // which Dictionary.Add would reject.
        opBarHandleDic.Clear();
        opBarHandleDic.Add(btnText1, OnBtnModifyClickHandle);
        opBarHandleDic.Add(btnText2, OnBtnRemoveClickHandle);
        opBarHandleDic.Add(btnText3, OnBtnSaveCaseClickHandle);
    }

    public override void ShowUI()
    {
        base.ShowUI();

        // AddListener removes the handlers first, so repeated shows do not subscribe twice.
        AddListener();

        // HideUI recycles the bar and sets it to null, so each showing builds a new one. It must
        // exist before RenderPanel, because SetSelectItem calls SetButtonActive on it.
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;

            opBarUI.SetButtonHandle(opBarHandleDic);
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }

        RenderPanel();
    }

    /*保存对应商品组合*/
    private void OnBtnSaveCaseClickHandle()
    {
        UITools.PlayBtnClickSFX();

        selectItem.psrDA.propsList.Clear();
        selectItem.psrDA.propsList.AddRange(onCasePropsList);
        selectItem.SetData(selectItem.psrDA);

        if (selectItem.psrDA.IsCreated)
        {
            btn_confirm.gameObject.SetActive(true);
            btn_confirm.interactable = true;
            btn_create.gameObject.SetActive(false);
            opBarUI.SetButtonActive(btnText1, true);
            opBarUI.SetButtonActive(btnText2, true);
            opBarUI.SetButtonActive(btnText3, false);
        }
        else
        {
            btn_confirm.gameObject.SetActive(false);
            btn_create.gameObject.SetActive(true);
            opBarUI.SetButtonActive(btnText1, false);
            opBarUI.SetButtonActive(btnText2, false);
            opBarUI.SetButtonActive(btnText3, onCasePropsList != null);
        }
    }

    /// <summary>
    /// Deactivates this object directly instead of hiding it through UIManager, so the selection
    /// and page survive. On DIY confirm the record's list is replaced and the buttons are
    /// recomputed. On DIY hide the confirm listeners are dropped and this object is shown again.
    /// </summary>
    private void OnBtnCreateClickHandle()
    {
        UITools.PlayBtnClickSFX();
        this.gameObject.SetActive(false);
        PropsShelfRegisterDiyUI.ShowPropsShelfRegisterDiyUI(selectItem.psrDA.propsList);
        PropsShelfRegisterDiyUI.OnConfirm.AddListener(e =>
        {
            selectItem.psrDA.propsList.Clear();
            selectItem.psrDA.propsList.AddRange(PropsShelfRegisterDiyUI.GetDiyList());
            selectItem.SetData(selectItem.psrDA);

            if (selectItem.psrDA.IsCreated)
            {
                btn_confirm.gameObject.SetActive(true);
                btn_confirm.interactable = true;
                btn_create.gameObject.SetActive(false);
                opBarUI.SetButtonActive(btnText1, true);
                opBarUI.SetButtonActive(btnText2, true);
                opBarUI.SetButtonActive(btnText3, false);
            }
            else
            {
                btn_confirm.gameObject.SetActive(false);
                btn_create.gameObject.SetActive(true);
                opBarUI.SetButtonActive(btnText1, false);
                opBarUI.SetButtonActive(btnText2, false);
                opBarUI.SetButtonActive(btnText3, onCasePropsList != null);
            }
        });
        PropsShelfRegisterDiyUI.OnHide.AddListener(e =>
        {
            PropsShelfRegisterDiyUI.OnConfirm.RemoveAllListener();
            this.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// Same flow as creating, but the DIY confirm only rewrites the list and redraws the item; the
    /// button states stay as they are.
    /// </summary>
    private void OnBtnModifyClickHandle()
    {
        UITools.PlayBtnClickSFX();
        this.gameObject.SetActive(false);
        PropsShelfRegisterDiyUI.ShowPropsShelfRegisterDiyUI(selectItem.psrDA.propsList);
        PropsShelfRegisterDiyUI.OnConfirm.AddListener(e =>
        {
            selectItem.psrDA.propsList.Clear();
            selectItem.psrDA.propsList.AddRange(PropsShelfRegisterDiyUI.GetDiyList());
            selectItem.SetData(selectItem.psrDA);
        });
        PropsShelfRegisterDiyUI.OnHide.AddListener(e =>
        {
            PropsShelfRegisterDiyUI.OnConfirm.RemoveAllListener();
            this.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// Fires OnHide with null data and then drops its listeners. OnSelect listeners are left in
    /// place.
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();

        dataList = null;

        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        btn_create.onClick.AddListener(OnBtnCreateClickHandle);
    }
    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        btn_create.onClick.RemoveListener(OnBtnCreateClickHandle);
    }

    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// OnSelect fires before hiding, so listeners can still read GetSelectData while selectItem is
    /// set. The HideUI call that follows fires OnHide.
    /// </summary>
    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();

        if (onSelectDispatcher != null)
        {
            onSelectDispatcher.Dispatcher(null);
        }

        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    private void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();

        // The page stays between 1 and totalPage, and the buttons are also made non-interactable
        // at the ends.
        if(currPage>1)
        {
            SetCurrPage(currPage - 1);
        }
    }

    private void OnBtnNextPageClickHandle()
    {
        UITools.PlayBtnClickSFX();

        if (currPage < totalPage)
        {
            SetCurrPage(currPage + 1);
        }
    }

    /// <summary>
    /// 点击删除
    /// </summary>
    private void OnBtnRemoveClickHandle()
    {
        UITools.PlayBtnClickSFX();

        if (selectItem != null)
        {
            selectItem.psrDA.propsList.Clear();
            totalPage = Mathf.CeilToInt((float)dataList.Count / pageCount);
            if (currPage > totalPage)
            {
                currPage = totalPage;
            }
            SetCurrPage(currPage);
            SetSelectItem(null);
        }
    }

    private void RenderPanel()
    {
        // Reloads the records from GameManager each time and starts at page 1. An empty list gives
        // 0 pages: every item is hidden and nothing is selected.
        dataList = BaseSingle<GameManager>.GetInstance().GetPropsShelfRegisterList();
        totalPage = Mathf.CeilToInt((float)dataList.Count / pageCount);
        SetCurrPage(1);
    }

    /// <summary>
    /// 切换分页
    /// </summary>
    private void SetCurrPage(int p)
    {
        currPage = p;
        // Index of the first record on the page: page 2 with pageCount 2 starts at index 2 and
        // shows records 2 and 3.
        int count = (currPage - 1) * pageCount;

        // Clearing first deselects the previous page's item. It also makes the reselection of
        // itemList[0] below a real change, so the buttons are recomputed.
        SetSelectItem(null);
        for (int i = 0; i < pageCount; i++)
        {
            if (dataList.Count > i + count)
            {
                PropsShelfRegisterData psrData = dataList[i + count];
                
                itemList[i].ShowUI();
                itemList[i].SetData(psrData);

                // The first visible item is selected automatically, so a non-empty page always
                // opens with a selection.
                if (i == 0)
                {//选中第一个
                    SetSelectItem(itemList[i]);
                }
            }
            else
            {
                itemList[i].HideUI();
            }
        }

        // With 0 or 1 page the paging buttons are hidden and the title has no counter. Otherwise
        // it reads, for example, text(2/3).
        if (totalPage > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);

            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
            if (currPage <= 1)
            {
                btn_prePage.interactable = false;
            }
            if (currPage >= totalPage)
            {
                btn_nextPage.interactable = false;
            }

            txt_title.text = panelText + "(" + currPage + "/" + totalPage + ")";

        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);

            txt_title.text = panelText;
        }
    }

    private void SetSelectItem(PropsShelfRegisterItemUI item)
    {
        // Reselecting the same item returns without recomputing the buttons.
        if (selectItem == item)
        {
            return;
        }

        if (selectItem != null)
        {
            selectItem.SetSelect(false);
        }
        selectItem = item;

        if (selectItem != null)
        {
            selectItem.SetSelect(true);

            // A created record offers confirm, modify and remove. Otherwise only create is
            // offered, plus save when the caller passed a list.
            if (selectItem.psrDA.IsCreated)
            {
                btn_confirm.gameObject.SetActive(true);
                btn_confirm.interactable = true;
                btn_create.gameObject.SetActive(false);
                opBarUI.SetButtonActive(btnText1, true);
                opBarUI.SetButtonActive(btnText2, true);
                opBarUI.SetButtonActive(btnText3, false);
            }
            else
            {
                btn_confirm.gameObject.SetActive(false);
                btn_create.gameObject.SetActive(true);
                opBarUI.SetButtonActive(btnText1, false);
                opBarUI.SetButtonActive(btnText2, false);
                opBarUI.SetButtonActive(btnText3, onCasePropsList != null);
            }
        }
        else
        {
            // With no selection, confirm stays visible but disabled. The save option keeps
            // whatever state it had before.
            btn_confirm.gameObject.SetActive(true);
            btn_confirm.interactable = false;
            btn_create.gameObject.SetActive(false);
            opBarUI.SetButtonActive(btnText1, false);
            opBarUI.SetButtonActive(btnText2, false);
        }
    }

    private void AddItemClickListener(PropsShelfRegisterItemUI ui)
    {
        // The lambda captures this pool item, so a click always selects the view that was clicked,
        // whatever record it currently shows.
        ui.OnClick.AddListener(e =>
        {
            SetSelectItem(ui);
        });
    }
}
