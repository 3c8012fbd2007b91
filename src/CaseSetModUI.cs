/*
 * Runs a popup for applying owned blueprints to one case entity's mod slots. The static entry
 * point shows the panel and loads the case; the selected slot decides which blueprints qualify,
 * and those are paged three at a time. Picking a slot filters the list and returns to page 1;
 * picking a blueprint enables confirm only when the store currency covers its cost. Confirming
 * spends the cost and hides this panel while a completion screen shows, then consumes the
 * blueprint and either installs it in an empty slot or applies its removal effect to an occupied
 * one. Hiding fires the OnHide dispatcher once and then clears its listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CaseSetModUI : BaseCustomUI
{
    /// <summary>
    /// Assigned in InitUI; the static show method reaches the live panel through it.
    /// </summary>
    private static CaseSetModUI Instance;
    /// <summary>
    /// Created lazily by OnHide; HideUI dispatches it and then drops every listener, so subscribers
    /// hear only the next hide.
    /// </summary>
    private static EventDispatcher<EventData> onHideDispatcher;
    public const string UIName = "CaseSetModUI";
    private Text txt_mgr;
    private CaseItemUI caseUI;
    private Text txt_name;
    private Text txt_index;
    private CommonModCaseEffUI caseModEffUI;
    private RectTransform itemCon;
    private Button btn_nextPage;
    private Button btn_prePage;
    private Button btn_confirm;
    private Text txt_title;
    private Text txt_1;
    private Text txt_2;
    private Text txt_desc;
    private CommonOptionBarUI opBarUI;
    /// <summary>
    /// Pool of blueprint rows reused across pages; it only grows, in GetItemEntity, and rows a page
    /// does not need are hidden.
    /// </summary>
    private List<StoreCaseBlueprintItemUI> itemList;
    /// <summary>
    /// storeList holds every blueprint from the office list; dataList is the subset matching the
    /// selected slot, which paging reads.
    /// </summary>
    private List<CaseBlueprintVO> storeList;
    private List<CaseBlueprintVO> dataList;
    private int totalPage;
    /// <summary>
    /// currPage is 1-based; totalPage is 0 when no blueprint matches.
    /// </summary>
    private int currPage;
    private StoreCaseBlueprintItemUI selectItem;
    private ClerkData mgrCDA;
    private StoreBaseCaseEntityData scEtyDA;
    /// <summary>
    /// Localized strings cached by RenderUIText; panelText2 and panelText3 carry an [index] token
    /// that is replaced with the 1-based slot number.
    /// </summary>
    private string listText;
    private string panelText;
    private string panelText2;
    private string panelText3;
    public static void ShowStoreCaseSetModUI(StoreBaseCaseEntityData scEtyDA)
    {
        // Instance is set only in InitUI, so this call relies on ShowUI having initialized the
        // panel before SetCaseInfo runs.
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetCaseInfo(scEtyDA);
    }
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
    /// Rows per page; for example, 7 matching blueprints give CeilToInt(7/3f) = 3 pages.
    /// </summary>
    private int pageCount = 3;
    public CaseSetModUI(GameObject _assets) : base(_assets)
    {
    }
    protected override void InitUI()
    {
        base.InitUI();
        RectTransform rectTransform = base.GetComponentByChild<RectTransform>("panel");
        txt_title = rectTransform.Find("txt_title").GetComponent<Text>();
        btn_nextPage = rectTransform.GetComponentByChild<Button>("btn_nextPage");
        btn_prePage = rectTransform.GetComponentByChild<Button>("btn_prePage");
        btn_confirm = rectTransform.GetComponentByChild<Button>("btn_confirm");
        RectTransform container = rectTransform.GetComponentByChild<RectTransform>("managerCon");
        txt_mgr = container.GetComponentByChild<Text>("txt_content");
        container = rectTransform.GetComponentByChild<RectTransform>("infoCon");
        txt_name = container.GetComponentByChild<Text>("txt_name");
        caseUI = CaseItemUI.GetNewEntity();
        caseUI.SetParent(container.Find("CaseItemUI"));
        caseUI.transfrom.anchoredPosition = Vector3.zero;
        container = container.GetComponentByChild<RectTransform>("modCon");
        txt_1 = container.Find("txt_1").GetComponent<Text>();
        txt_index = container.GetComponentByChild<Text>("txt_index");
        caseModEffUI = CommonModCaseEffUI.GetNewEntity();
        caseModEffUI.SetClickActive(true);
        caseModEffUI.SetParent(container.Find("content"));
        container = rectTransform.GetComponentByChild<RectTransform>("itemCon");
        txt_2 = container.Find("txt_2").GetComponent<Text>();
        itemCon = container.GetComponentByChild<RectTransform>("content");
        txt_desc = rectTransform.Find("descCon").Find("txt_desc").GetComponent<Text>();
        itemList = new List<StoreCaseBlueprintItemUI>();
        storeList = new List<CaseBlueprintVO>();
        dataList = new List<CaseBlueprintVO>();
        Instance = this;
    }
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["2_1"];
        txt_1.text = configMgr.gameTextDic["2_2"];
        txt_2.text = configMgr.gameTextDic["2_4"];
        txt_desc.text = configMgr.gameTextDic["2_3"];
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
        listText = configMgr.gameTextDic["2_5"];
        panelText = configMgr.gameTextDic["c_1"];
        panelText2 = configMgr.gameTextDic["2_6"];
        panelText3 = configMgr.gameTextDic["2_7"];
    }
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        // The option bar is built on a showing and recycled in HideUI, so each showing gets a
        // fresh one.
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(base.transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetTip(listText);
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }
    }
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }
        if (onHideDispatcher != null)
        {
            // Listeners receive null event data.
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }
    protected override void AddListener()
    {
        // Clearing first keeps repeated ShowUI calls from registering each handler twice.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        caseModEffUI.OnSelect.AddListener(OnCaseModEffSelectHandle);
    }
    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        caseModEffUI.OnSelect.RemoveListener(OnCaseModEffSelectHandle);
    }
    private void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // The bounds checks keep currPage within 1..totalPage; SetCurrPage also disables these
        // buttons at the first and last pages.
        if (currPage > 1)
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
    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (selectItem != null)
        {
            CaseBlueprintVO cbVO = selectItem.cbVO;
            // The cost is taken before the completion screen appears, and this panel stays hidden
            // while that screen shows.
            BaseSingle<GameManager>.GetInstance().CostStoreCurrency(cbVO.cost);
            gameObject.SetActive(false);
            ShowModCaseDoneUI.ShowShowModCaseDoneUI(scEtyDA.sciDA.caseVO, cbVO);
            // The code below runs when the completion screen reports done: the panel returns and
            // one copy of the blueprint leaves the office stock.
            ShowModCaseDoneUI.OnComplete.AddListener(e =>
            {
                gameObject.SetActive(true);
                BaseSingle<OfficeManager>.GetInstance().RemoveCaseBlueprint(cbVO.id, 1);
                int selectIndex = caseModEffUI.GetSelectItem().index;
                // An index below the mod count means the slot is occupied, so the blueprint acts
                // by its effect type; otherwise the slot is empty and the blueprint id is
                // installed.
                if (scEtyDA.GetCaseModCount() > selectIndex)
                {
                    // Only the mod at the slot is removed; nothing returns to stock.
                    if (cbVO.effect.type == StoreEffectType.设计图_删除一个设施效果)
                    {
                        scEtyDA.RemoveCaseModAtIndex(selectIndex);
                    }
                    else if (cbVO.effect.type == StoreEffectType.设计图_安全移除一个图纸回到背包)
                    {
                        // The returned id is -1 when nothing was removed; any other id goes back
                        // to stock as one copy.
                        int removeId = scEtyDA.RemoveCaseModAtIndex(selectIndex);
                        if (removeId != -1)
                        {
                            BaseSingle<OfficeManager>.GetInstance().AddCaseBlueprint(removeId, 1);
                        }
                    }
                    else if (cbVO.effect.type == StoreEffectType.设计图_安全移除所有图纸回到背包)
                    {
                        // Slot 0 is removed repeatedly until the count reaches 0, and each removed
                        // id goes back to stock.
                        while (scEtyDA.GetCaseModCount() > 0)
                        {
                            int removeId = scEtyDA.RemoveCaseModAtIndex(0);
                            if (removeId != -1)
                            {
                                BaseSingle<OfficeManager>.GetInstance().AddCaseBlueprint(removeId, 1);
                            }
                        }
                    }
                }
                else
                {
                    scEtyDA.AddCaseMod(cbVO.id);
                }
                // Refreshes the slot view and the owned list after the change, then reselects a
                // slot by the same rule as SetCaseInfo.
                caseModEffUI.SetData(scEtyDA);
                InitCaseBlueprintData();
                if (scEtyDA.sciDA.caseVO.blueprintSlot > 0)
                {
                    if (scEtyDA.GetCaseModCount() < scEtyDA.sciDA.caseVO.blueprintSlot)
                    {
                        caseModEffUI.SeSetSelectIndex(scEtyDA.GetCaseModCount());
                    }
                    else
                    {
                        caseModEffUI.SeSetSelectIndex(0);
                    }
                }
                BaseSingle<GameManager>.GetInstance().SetCaseModCount++;
            });
        }
    }
    private void OnCaseModEffSelectHandle(EventData e)
    {
        UITools.PlayBtnClickSFX();
        int selectIndex = caseModEffUI.GetSelectItem().index;
        string str;
        // For example, an occupied slot at index 1 shows panelText2 with [index] = 2; an empty
        // slot uses panelText3 instead.
        if (selectIndex < scEtyDA.GetCaseModCount())
        {
            str = panelText2.Replace("[index]", (selectIndex + 1).ToString());
        }
        else
        {
            str = panelText3.Replace("[index]", (selectIndex + 1).ToString());
        }
        txt_index.text = str;
        // Changing the slot refilters the list and always returns to the first page.
        FilterCaseBlueprintData();
        SetCurrPage(1);
    } 
    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }
    private void SetCaseInfo(StoreBaseCaseEntityData _scEtyDA)
    {
        scEtyDA = _scEtyDA;
        BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席设计师, out mgrCDA);
        caseUI.SetData(scEtyDA.sciDA.caseVO);
        caseModEffUI.SetData(scEtyDA);
        txt_name.text = scEtyDA.sciDA.caseVO.ColorName;
        if (mgrCDA != null && mgrCDA.HasMgrSkill())
        {
            ManagerSkillVO msvo = BaseSingle<ConfigManager>.GetInstance().GetManagerSkillVO(mgrCDA.mgrSkill);
            // The skill text is shown plainly when its effect targets this job type and greyed
            // with a rich-text color tag otherwise; without a manager skill, the fallback
            // panelText is shown.
            if ((msvo.effect.effectValue as ManagerEffectValueData).officeType == ClerkJobType.首席设计师)
            {
                txt_mgr.text = msvo.desc;
            }
            else
            {
                txt_mgr.text = "<color=#aaaaaa>" + msvo.desc + "</color>";
            }
        }
        else
        {
            txt_mgr.text = panelText;
        }
        InitCaseBlueprintData();
        // Preselects the first empty slot: 2 mods in 4 slots selects index 2, and with all 4
        // filled it selects 0. Cases with no slots get no selection here.
        if (scEtyDA.sciDA.caseVO.blueprintSlot > 0)
        {
            if (scEtyDA.GetCaseModCount() < scEtyDA.sciDA.caseVO.blueprintSlot)
            {
                caseModEffUI.SeSetSelectIndex(scEtyDA.GetCaseModCount());
            }
            else
            {
                caseModEffUI.SeSetSelectIndex(0);
            }
        }
    }
    private void InitCaseBlueprintData()
    {
        storeList.Clear();
        List<string> list = BaseSingle<OfficeManager>.GetInstance().GetHasCaseBlueprintList();
        ConfigManager config = BaseSingle<ConfigManager>.GetInstance();
        foreach (string item in list)
        {
            // Ids arrive as strings and are parsed, so a non-numeric id throws FormatException.
            CaseBlueprintVO vo = config.GetCaseBlueprintVO(int.Parse(item));
            storeList.Add(vo);
        }
    }
    private void FilterCaseBlueprintData()
    {
        dataList.Clear();
        int selectIndex = caseModEffUI.GetSelectItem().index;
        List<int> list = new List<int>();
        // An occupied slot admits only caseType -1 blueprints. An empty slot admits caseType 0,
        // plus 1 for shelf cases, or otherwise 2, and also 3 when limit is above 0.
        if (selectIndex < scEtyDA.GetCaseModCount())
        {
            list.Add(-1);
        }
        else
        {
            list.Add(0);
            if (scEtyDA.sciDA.caseVO.isShelf)
            {
                list.Add(1);
            }
            else
            {
                list.Add(2);
                if (scEtyDA.sciDA.caseVO.limit > 0)
                {
                    list.Add(3);
                }
            }
        }
        foreach (CaseBlueprintVO vo in storeList)
        {
            if (list.Contains(vo.caseType))
            {
                dataList.Add(vo);
            }
        }
        // Float division before rounding up counts a partial last page; an empty list gives 0
        // pages.
        totalPage = Mathf.CeilToInt((float)dataList.Count / pageCount);
    }
    protected void SetCurrPage(int p)
    {
        currPage = p;
        // Page 2 starts at index 3 and fills rows 0..2 from dataList[3..5], stopping early at the
        // end of the list.
        int startIndex = (currPage - 1) * pageCount;
        CaseBlueprintVO vo;
        int showCount = 0;
        for (int i = 0; i < pageCount; i++)
        {
            if (dataList.Count > i + startIndex)
            {
                vo = dataList[i + startIndex];
                StoreCaseBlueprintItemUI item = GetItemEntity(i);
                item.ShowUI();
                item.SetSelect(false);
                item.SetData(vo);
                showCount++;
            }
            else
            {
                break;
            }
        }
        // Rows beyond what this page filled stay pooled but hidden.
        for (int i = showCount; i < itemList.Count; i++)
        {
            itemList[i].HideUI();
        }

        // Paging buttons appear only when there is more than one page, and are disabled at the
        // first and last pages.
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
        }
        else
        {
            btn_prePage.gameObject.SetActive(false);
            btn_nextPage.gameObject.SetActive(false);
        }
        // Clearing first deselects the previous row; the first row is then selected automatically
        // when the page has data.
        SetSelectItem(null);
        if (dataList.Count > 0)
        {
            SetSelectItem(itemList[0]);
        }
    }
    public StoreCaseBlueprintItemUI GetItemEntity(int index)
    {
        StoreCaseBlueprintItemUI item;
        // Rows are requested in order from 0, so a row appended here lands at the requested index;
        // it gets its click listener once, when created.
        if (index >= itemList.Count)
        {
            item = new StoreCaseBlueprintItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreCaseBlueprintItemUI")));
            itemList.Add(item);
            item.SetParent(itemCon);
            AddItemClickListener(item);
        }
        else
        {
            item = itemList[index];
        }
        return item;
    }
    private void AddItemClickListener(StoreCaseBlueprintItemUI ui)
    {
        ui.OnClick.AddListener(e =>
        {
            // Clicking the row that is already selected does nothing.
            if (selectItem != ui)
            {
                SetSelectItem(ui);
            }
        });
    }
    protected virtual void SetSelectItem(StoreCaseBlueprintItemUI item)
    {
        if (selectItem != null)
        {
            selectItem.SetSelect(false);
        }
        selectItem = item;
        // Confirm stays off unless a row is selected and the store currency covers its cost.
        btn_confirm.interactable = false;
        if (selectItem != null)
        {
            selectItem.SetSelect(true);
            CaseBlueprintVO vo = selectItem.cbVO;
            if (BaseSingle<GameManager>.GetInstance().HasStoreCurrency(vo.cost))
            {
                btn_confirm.interactable = true;
            }
        }
    }
}
