/*
 * Shows a popup panel with the details of one store case, filled from one of three kinds of data:
 * an inside-case entity, a front-case entity, or plain case info with an optional list to page
 * through. Each static entry point first shows the UI through UIManager and then renders into the
 * static Instance, which is assigned at the end of InitUI. The entry points therefore depend on
 * that initialization having run by then. Buttons never change store state here; they fire static
 * dispatchers, and every listener is cleared on hide, so callers must subscribe again after each
 * show. Showing sends PAUSE_GAME and hiding sends PLAY_GAME.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreCaseInfoUI : BaseCustomUI
{
    /// <summary>
    /// The single panel object that the static methods render into; it stays null until InitUI has
    /// run.
    /// </summary>
    private static StoreCaseInfoUI Instance;

    public const string UIName = "StoreCaseInfoUI";

    private Button btn_switch;
    private Text txt_name;

    private GameObject stat_stock;
    private Text txt_stock;

    private GameObject stat_visitLimit;
    private Text txt_visitLimit;

    private Text txt_salaryPrice;
    private Text txt_pop;
    private Text txt_desc;
    private Text txt_tips;

    private CaseItemUI caseUI;
    private CommonCaseEffRangeUI effectRangeUI;
    private CommonModCaseEffUI caseModEffUI;
    private CommonSupportTypeUI supportUI;

    /// <summary>
    /// Maps each localized option-bar label to its handler; the same label strings are later passed
    /// to opBarUI.SetButtonActive to pick a button.
    /// </summary>
    private Dictionary<string, Action> opBarHandleDic;
    private CommonOptionBarUI opBarUI;

    private GameObject pageCon;
    private Text txt_page;
    private Button btn_prePage;
    private Button btn_nextPage;

    private Text txt_title;

    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_4;
    private Text txt_5;
    private Text txt_6;
    private Text txt_7;

    /// <summary>
    /// Position of sciDA inside sciList; it is only updated while paging, so outside paging it
    /// keeps the last paged value.
    /// </summary>
    private int currIndex;
    private List<StoreCaseInfoData> sciList;
    private StoreCaseInfoData sciDA;
    /// <summary>
    /// Null until RenderUIText fills them; they serve as the option-bar button keys.
    /// </summary>
    private string btnText1 = null;
    private string btnText2 = null;

    /// <summary>
    /// Renders live case data; when isCtrl is false the remove, switch and set buttons are all
    /// hidden.
    /// </summary>
    public static void ShowStoreCaseInfoUI(StoreInsideCaseEntityData caseEtyDA, bool isCtrl = true)
    {
        UIManager.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.RenderPanel(caseEtyDA, isCtrl);
    }

    public static void ShowStoreCaseInfoUI(StoreFrontCaseEntityData sfcEtyDA)
    {
        UIManager.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.RenderPanel(sfcEtyDA);
    }

    /// <summary>
    /// When list is non-null, data must be one of its elements, because its page is found with
    /// IndexOf and then indexed directly.
    /// </summary>
    public static void ShowCaseInfoUI(StoreCaseInfoData data, List<StoreCaseInfoData> list = null)
    {
        UIManager.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetData(data, list);
    }

    /// <summary>
    /// Returns the index last set by paging, for listeners that need to know which list entry is
    /// shown.
    /// </summary>
    public static int GetSelectIndex()
    {
        return Instance.currIndex;
    }

    /// <summary>
    /// Each dispatcher is created lazily by its property; click handlers read the field, so with no
    /// subscriber since the last hide nothing is dispatched.
    /// </summary>
    private static EventDispatcher<EventData> onCaseRemoveDispatcher;
    public static EventDispatcher<EventData> OnCaseRemove
    {
        get
        {
            if (onCaseRemoveDispatcher == null)
            {
                onCaseRemoveDispatcher = new EventDispatcher<EventData>();
            }
            return onCaseRemoveDispatcher;
        }
    }

    private static EventDispatcher<EventData> onCaseResetDispatcher;
    public static EventDispatcher<EventData> OnCaseReset
    {
        get
        {
            if (onCaseResetDispatcher == null)
            {
                onCaseResetDispatcher = new EventDispatcher<EventData>();
            }
            return onCaseResetDispatcher;
        }
    }

    private static EventDispatcher<EventData> onSetPSRDispatcher;
    public static EventDispatcher<EventData> OnSetPSR
    {
        get
        {
            if (onSetPSRDispatcher == null)
            {
                onSetPSRDispatcher = new EventDispatcher<EventData>();
            }
            return onSetPSRDispatcher;
        }
    }

    /// <summary>
    /// Fired once from HideUI, just before its listeners are cleared.
    /// </summary>
    private static EventDispatcher<EventData> onHideDispatcher;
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

    public StoreCaseInfoUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        var _panel = GetComponentByChild<RectTransform>("panel");

        txt_title = _panel.Find("txt_title").GetComponent<Text>();
        btn_switch = UIUtility.GetComponentByChild<Button>(_panel, "btn_switch");
        txt_name = UIUtility.GetComponentByChild<Text>(_panel, "txt_name");
        txt_desc = _panel.Find("desc").Find("txt_desc").GetComponent<Text>();

        {
            var _stat = UIUtility.GetComponentByChild<RectTransform>(_panel, "statCon");

            {
                var _stat_a = UIUtility.GetComponentByChild<RectTransform>(_stat, "stat_salary");
                txt_salaryPrice = UIUtility.GetComponentByChild<Text>(_stat_a, "txt_price");
                txt_1 = _stat_a.Find("txt_1").GetComponent<Text>();
            }

            {
                var _stat_b = UIUtility.GetComponentByChild<RectTransform>(_stat, "stat_pop");
                txt_pop = UIUtility.GetComponentByChild<Text>(_stat_b, "txt_content");
                txt_4 = _stat_b.Find("txt_4").GetComponent<Text>();
            }

            {
                var _stat_d = UIUtility.GetComponentByChild<RectTransform>(_stat, "stat_effRange");
                txt_5 = _stat_d.Find("txt_5").GetComponent<Text>();

                var _stat_d2 = UIUtility.GetComponentByChild<RectTransform>(_stat_d, "effRangeItemUI");

                // Sub-entities created here live for the panel's lifetime and are only refilled by
                // SetData calls.
                effectRangeUI = CommonCaseEffRangeUI.GetNewEntity();
                effectRangeUI.SetParent(_stat_d2);
                effectRangeUI.transfrom.anchoredPosition = Vector2.zero;
                effectRangeUI.transfrom.localScale = Vector3.one;

                // Stock and visit-limit rows share the stat area; RenderBaseInfo shows exactly one
                // of them depending on caseVO.isShelf.
                stat_stock = _stat.Find("stat_stock").gameObject;
                txt_stock = UIUtility.GetComponentByChild<Text>(stat_stock.transform, "txt_content");
                txt_2 = stat_stock.transform.Find("txt_2").GetComponent<Text>();
                stat_visitLimit = _stat.Find("stat_visitLimit").gameObject;
                txt_visitLimit =
                    UIUtility.GetComponentByChild<Text>(stat_visitLimit.transform, "txt_content");
                txt_3 = stat_visitLimit.transform.Find("txt_3").GetComponent<Text>();
            }
        }

        {
            var _stat = UIUtility.GetComponentByChild<RectTransform>(_panel, "statCon2");
            txt_6 = _stat.Find("txt_6").GetComponent<Text>();

            caseModEffUI = CommonModCaseEffUI.GetNewEntity();
            caseModEffUI.SetParent(_stat.Find("content"));
            // The embedded effect list is display-only in this panel.
            caseModEffUI.SetClickActive(false);
            caseModEffUI.transfrom.anchoredPosition = Vector3.zero;
        }

        {
            var _stat = UIUtility.GetComponentByChild<RectTransform>(_panel, "support");
            txt_7 = _stat.Find("txt_7").GetComponent<Text>();
            // txt_tips也包含在_stat里,它gameobject状态会改变,所以要先获取_stat
            txt_tips = UIUtility.GetComponentByChild<Text>(_stat, "txt_tips");

            // From here _stat points at the inner content node that hosts the support entity.
            _stat = UIUtility.GetComponentByChild<RectTransform>(_stat, "content");

            supportUI = CommonSupportTypeUI.GetNewEntity();
            supportUI.SetParent(_stat);
            supportUI.transfrom.anchoredPosition = Vector3.zero;
        }

        {
            var _item = UIUtility.GetComponentByChild<RectTransform>(_panel, "item");

            caseUI = CaseItemUI.GetNewEntity();
            caseUI.SetParent(_item);
            caseUI.transfrom.anchoredPosition = Vector3.zero;
        }

        {
            var _pageCon = UIUtility.GetComponentByChild<RectTransform>(_panel, "pageCon");
            pageCon = _pageCon.gameObject;
            txt_page = _pageCon.Find("txt_page").GetComponent<Text>();
            btn_nextPage = _pageCon.Find("btn_nextPage").GetComponent<Button>();
            btn_prePage = _pageCon.Find("btn_prePage").GetComponent<Button>();
        }

        {
            opBarHandleDic = new Dictionary<string, Action>();
        }


        // Assigned last, so Instance never refers to a panel whose widgets are still unresolved.
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        txt_title.text = configMgr.gameTextDic["22_19"];

        btn_switch.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_38"];
        txt_1.text = configMgr.gameTextDic["c_43"];
        txt_2.text = configMgr.gameTextDic["20_95"];
        txt_3.text = configMgr.gameTextDic["22_20"];
        txt_4.text = configMgr.gameTextDic["20_94"];
        txt_5.text = configMgr.gameTextDic["20_96"];
        txt_6.text = configMgr.gameTextDic["22_21"];
        txt_7.text = configMgr.gameTextDic["c_38"];

        btnText1 = configMgr.gameTextDic["b_33"];
        btnText2 = configMgr.gameTextDic["b_39"];

        // Cleared first because Dictionary.Add throws on an existing key, so a second text render
        // would fail; the two labels must also differ from each other.
        opBarHandleDic.Clear();
        opBarHandleDic.Add(btnText2, OnBtnRemoveClickHandle);
        opBarHandleDic.Add(btnText1, OnBtnSetPSRClickHandle);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

        {
            // The option bar is created per show and recycled on hide; it receives the handler
            // dictionary built by RenderUIText, and the RenderPanel overloads need it non-null.
            if (opBarUI == null)
            {
                opBarUI = CommonOptionBarUI.GetNewEntity();
                opBarUI.SetParent(this.transfrom);
                opBarUI.transfrom.SetAsLastSibling();
                opBarUI.transfrom.anchoredPosition = Vector2.zero;
                opBarUI.transfrom.localScale = Vector3.one;
                opBarUI.SetButtonHandle(opBarHandleDic);
                opBarUI.SetBackHandle(OnBtnBackClickHandle);
            }
        }

        {
            // Tells listeners to pause while the panel is open; the parameter identifies which UI
            // asked.
            EventData eventData = new EventData("PAUSE_GAME");
            eventData.SetParameter("ui", this);
            eventData.Send();
            eventData.CleanUp();
        }
    }

    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();

        {
            // Clearing listeners here means subscriptions last for one showing of the panel only.
            if (onCaseRemoveDispatcher != null)
            {
                onCaseRemoveDispatcher.RemoveAllListener();
            }

            if (onCaseResetDispatcher != null)
            {
                onCaseResetDispatcher.RemoveAllListener();
            }

            if (onSetPSRDispatcher != null)
            {
                onSetPSRDispatcher.RemoveAllListener();
            }

            if (onHideDispatcher != null)
            {
                // Hide listeners are notified before being removed, so they run exactly once per
                // hide.
                onHideDispatcher.Dispatcher(null);
                onHideDispatcher.RemoveAllListener();
            }

            if (opBarUI != null)
            {
                UITools.RecoveryUIEntity(opBarUI);
                opBarUI = null;
            }
        }

        // Dropping the data means the next show must supply new data through an entry point.
        sciList = null;
        sciDA = null;

        {
            EventData eventData = new EventData("PLAY_GAME");
            eventData.SetParameter("ui", this);
            eventData.Send();
            eventData.CleanUp();
        }
    }

    protected override void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from registering each handler twice.
        RemoveListener();

        btn_switch.onClick.AddListener(OnBtnSwitchClickHandle);

        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_switch.onClick.RemoveListener(OnBtnSwitchClickHandle);

        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
    }

    #region --- action ---

    /// <summary>
    /// Wraps forward: with 3 entries, index 2 goes to 0, otherwise index 1 goes to 2.
    /// </summary>
    private void OnBtnNextPageClickHandle()
    {
        UITools.PlayBtnClickSFX();

        if (currIndex < sciList.Count - 1)
        {
            SetCurrIndex(++currIndex);
        }
        else
        {
            SetCurrIndex(0);
        }
    }

    /// <summary>
    /// Wraps backward: with 3 entries, index 0 goes to 2.
    /// </summary>
    private void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();

        if (currIndex > 0)
        {
            SetCurrIndex(--currIndex);
        }
        else
        {
            SetCurrIndex(sciList.Count - 1);
        }
    }

    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        UIManager.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// Only notifies remove listeners; the panel stays open unless a listener hides it.
    /// </summary>
    private void OnBtnRemoveClickHandle()
    {
        if (onCaseRemoveDispatcher != null)
        {
            onCaseRemoveDispatcher.Dispatcher(null);
        }
    }

    private void OnBtnSetPSRClickHandle()
    {
        UITools.PlayBtnClickSFX();

        if (onSetPSRDispatcher != null)
        {
            onSetPSRDispatcher.Dispatcher(null);
        }
    }

    private void OnBtnSwitchClickHandle()
    {
        UITools.PlayBtnClickSFX();

        if (onCaseResetDispatcher != null)
        {
            onCaseResetDispatcher.Dispatcher(null);
        }
    }

    #endregion

    /// <summary>
    /// Without a list the panel renders read-only and the page controls are hidden.
    /// </summary>
    private void SetData(StoreCaseInfoData _sciDA, List<StoreCaseInfoData> _sciList)
    {
        this.sciDA = _sciDA;
        this.sciList = _sciList;

        if (_sciList != null)
        {
            pageCon.SetActive(true);

            SetCurrIndex(sciList.IndexOf(this.sciDA));
        }
        else
        {
            pageCon.SetActive(false);

            RenderPanel();
        }
    }

    /// <summary>
    /// Re-renders for the chosen entry and updates the counter, e.g. index 0 of 3 shows "1/3".
    /// </summary>
    private void SetCurrIndex(int index)
    {
        currIndex = index;
        sciDA = sciList[currIndex];

        RenderPanel();

        // A single entry hides both arrows, since paging would only redisplay the same case.
        if (sciList.Count > 1)
        {
            btn_prePage.gameObject.SetActive(true);
            btn_nextPage.gameObject.SetActive(true);
            btn_prePage.interactable = true;
            btn_nextPage.interactable = true;
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }

        txt_page.text = (currIndex + 1) + "/" + sciList.Count;
    }

    /// <summary>
    /// Base info from caseVO is drawn first, then salary, pop, stock and limit are overwritten with
    /// the entity's own values; reversing the order would show the static config values.
    /// </summary>
    private void RenderPanel(StoreInsideCaseEntityData _sicEtyDA, bool isCtrl)
    {
        sciDA = _sicEtyDA.sciDA;

        RenderBaseInfo(_sicEtyDA.sciDA);
        txt_salaryPrice.text = _sicEtyDA.Maintain + "";
        SetPop(_sicEtyDA.Pop);
        caseModEffUI.SetData(_sicEtyDA);

        // Shelf cases show current stock against shelf count, e.g. 5 and 3 give "5×3"; other cases
        // show the entity's visit limit.
        if (_sicEtyDA.IsShelf)
        {
            txt_stock.text = _sicEtyDA.ShelfStoe + "×" + _sicEtyDA.sciDA.caseVO.shelfCount;
        }
        else
        {
            SetVisitLimit(_sicEtyDA.Limit);
        }

        // Support area has three outcomes: the case's own audience, the audience of a shelf's
        // props, or a tip text when neither exists.
        if (sciDA.caseVO.HasAudience())
        {
            txt_tips.gameObject.SetActive(false);
            supportUI.parent.gameObject.SetActive(true);
            supportUI.SetData(sciDA);
        }
        else if (sciDA.caseVO.isShelf)
        {
            Dictionary<int, int> dic = _sicEtyDA.GetPropsAud();

            // A null dictionary means the shelf has no props audience, so the shelf-specific tip
            // is shown instead.
            if (dic != null)
            {
                txt_tips.gameObject.SetActive(false);
                supportUI.parent.gameObject.SetActive(true);
                supportUI.SetData(dic);
            }
            else
            {
                txt_tips.gameObject.SetActive(true);
                txt_tips.text = configMgr.gameTextDic["22_22"];
                supportUI.parent.gameObject.SetActive(false);
            }
        }
        else
        {
            txt_tips.gameObject.SetActive(true);
            txt_tips.text = configMgr.gameTextDic["22_101"];
            supportUI.parent.gameObject.SetActive(false);
        }

        // Inside cases never page, so the page controls are hidden in both branches.
        if (isCtrl)
        {
            opBarUI.SetButtonActive(btnText2, true);
            btn_switch.gameObject.SetActive(true);
            btn_switch.interactable = true;

            // Set-PSR is offered only for a shelf case that is also active.
            if (_sicEtyDA.IsShelf && _sicEtyDA.IsActivity)
            {
                opBarUI.SetButtonActive(btnText1, true);
            }
            else
            {
                opBarUI.SetButtonActive(btnText1, false);
            }

            pageCon.SetActive(false);
        }
        else
        {
            btn_switch.gameObject.SetActive(false);
            opBarUI.SetButtonActive(btnText2, false);
            opBarUI.SetButtonActive(btnText1, false);
            pageCon.SetActive(false);
        }
    }

    /// <summary>
    /// Front cases never show support data and never offer set-PSR; the remove check gates both
    /// switch and remove.
    /// </summary>
    private void RenderPanel(StoreFrontCaseEntityData _sfcEtyDA)
    {
        RenderBaseInfo(_sfcEtyDA.sciDA);
        caseModEffUI.SetData(_sfcEtyDA);

        txt_tips.gameObject.SetActive(true);
        txt_tips.text = configMgr.gameTextDic["22_101"];
        supportUI.parent.gameObject.SetActive(false);

        btn_switch.gameObject.SetActive(true);
        opBarUI.SetButtonActive(btnText1, false);

        if (MyStoreManager.GetInstance().CheckCanRemoveFrontCase(_sfcEtyDA))
        {
            btn_switch.interactable = true;
            opBarUI.SetButtonActive(btnText2, true);
        }
        else
        {
            btn_switch.interactable = false;
            opBarUI.SetButtonActive(btnText2, false);
        }

        pageCon.SetActive(false);
    }

    /// <summary>
    /// Plain info view: support data or a tip chosen by caseVO alone, with every control button
    /// hidden.
    /// </summary>
    private void RenderPanel()
    {
        RenderBaseInfo(sciDA);

        if (sciDA.caseVO.HasAudience())
        {
            txt_tips.gameObject.SetActive(false);
            supportUI.parent.gameObject.SetActive(true);
            supportUI.SetData(sciDA);
        }
        else
        {
            txt_tips.gameObject.SetActive(true);
            if (sciDA.caseVO.isShelf)
            {
                txt_tips.text = configMgr.gameTextDic["22_22"];
            }
            else
            {
                txt_tips.text = configMgr.gameTextDic["22_101"];
            }

            supportUI.parent.gameObject.SetActive(false);
        }

        btn_switch.gameObject.SetActive(false);
        opBarUI.SetButtonActive(btnText2, false);
        opBarUI.SetButtonActive(btnText1, false);
    }

    /// <summary>
    /// Fills fields common to all three views from the static case config; callers may overwrite
    /// some of them afterwards.
    /// </summary>
    private void RenderBaseInfo(StoreCaseInfoData sciDA)
    {
        CaseVO caseVO = sciDA.caseVO;

        txt_name.text = caseVO.ColorName;
        txt_salaryPrice.text = caseVO.maintain + "";
        txt_desc.text = caseVO.desc;

        if (caseVO.isShelf)
        {
            stat_stock.SetActive(true);
            stat_visitLimit.SetActive(false);
            txt_stock.text = caseVO.shelfStore + "×" + caseVO.shelfCount;
        }
        else
        {
            stat_stock.SetActive(false);
            stat_visitLimit.SetActive(true);
            SetVisitLimit(caseVO.limit);
        }

        SetPop(caseVO.addPop);

        caseUI.SetData(caseVO);
        effectRangeUI.SetRange(caseVO.effRange);
        caseModEffUI.SetData(sciDA);
    }

    /// <summary>
    /// Positive values get an explicit plus, e.g. 3 shows label+"+3"; negative ints already carry
    /// their minus, e.g. -2 shows label+"-2"; zero shows a separate text.
    /// </summary>
    private void SetPop(int value)
    {
        if (value > 0)
        {
            txt_pop.text = configMgr.gameTextDic["20_93"] + "+" + value;
        }
        else if (value < 0)
        {
            txt_pop.text = configMgr.gameTextDic["20_93"] + value;
        }
        else
        {
            txt_pop.text = configMgr.gameTextDic["18_8"];
        }
    }

    /// <summary>
    /// Substitutes the limit into the "[value]" placeholder; zero or negative limits use a separate
    /// text.
    /// </summary>
    private void SetVisitLimit(int value)
    {
        if (value > 0)
        {
            txt_visitLimit.text = configMgr.gameTextDic["18_6"].Replace("[value]", value.ToString());
        }
        else
        {
            txt_visitLimit.text = configMgr.gameTextDic["22_23"];
        }
    }
}
