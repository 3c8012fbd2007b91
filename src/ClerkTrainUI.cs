/*
 * Runs the popup where a clerk is trained with owned textbooks. ShowClerkTrainUI shows the panel
 * and calls SetClerkInfo, which fills the clerk subviews, builds dataList from usable textbooks,
 * and opens page 1. SetCurrPage shows up to three pooled rows per page and selects the first.
 * SetSelectItem previews the chosen textbook's effect on the ability, HP, experience or skill
 * subviews. Confirm consumes one textbook, rolls the success chance, applies the effect on
 * success, hides the panel while the result UI shows, then rebuilds the list and restores the page
 * and selection. HideUI returns the per-show entities to the pool, clears clerk data and fires
 * OnHide once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClerkTrainUI : BaseCustomUI
{
    /// <summary>
    /// Assigned in InitUI and used by the static ShowClerkTrainUI right after UIManager shows the
    /// panel.
    /// </summary>
    private static ClerkTrainUI Instance;
    /// <summary>
    /// HideUI dispatches this and then removes all listeners, so subscribers must register again
    /// for each showing.
    /// </summary>
    private static EventDispatcher<EventData> onHideDispatcher;
    public const string UIName = "ClerkTrainUI";

    RectTransform PanelTipsCon;
    Text txt_mgr;
    Transform npcCon;
    NpcHeadItemUI npcUI;
    Text txt_noSkill;
    CommonClerkSkillUI skillUI;
    CommonClerkAbilityUI abilityUI;
    CommonClerkHpUI hpUI;
    CommonClerkExpUI expUI;
    RectTransform itemCon;
    Button btn_nextPage, btn_prePage, btn_confirm;
    /// <summary>
    /// Maps each localized button label to its handler; the option bar is given this dictionary in
    /// ShowUI.
    /// </summary>
    Dictionary<string, System.Action> opBarHandleDic;
    CommonOptionBarUI opBarUI;

    Text txt_title, txt_desc, txt_1;

    /// <summary>
    /// Pool of row entities that grows in GetItemEntity and never shrinks; the entry at index i is
    /// always slot i of the current page.
    /// </summary>
    List<ClerkTextBookItemUI> itemList;
    List<TextbookVO> dataList;
    /// <summary>
    /// currPage counts from 1; totalPage is 0 when no textbook is usable.
    /// </summary>
    int totalPage, currPage;

    /// <summary>
    /// The highlighted row whose tbVO is previewed and consumed on confirm; null when nothing is
    /// selected.
    /// </summary>
    ClerkTextBookItemUI selectItem;
    ClerkData mgrCDA, clerkDA;

    public static void ShowClerkTrainUI(ClerkData data)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetClerkInfo(data);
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
    /// Rows per page, used for both paging arithmetic and the row slot of a list index.
    /// </summary>
    int pageCount = 3;

    public ClerkTrainUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        PanelTipsCon = GetComponentByChild<RectTransform>("PanelTipsCon");

        Transform panelTrans = transfrom.Find("panel");
        txt_title = panelTrans.Find("txt_title").GetComponent<Text>();
        txt_desc = panelTrans.Find("descCon/txt_desc").GetComponent<Text>();
        btn_nextPage = UIUtility.GetComponentByChild<Button>(panelTrans, "btn_nextPage");
        btn_prePage = UIUtility.GetComponentByChild<Button>(panelTrans, "btn_prePage");
        btn_confirm = UIUtility.GetComponentByChild<Button>(panelTrans, "btn_confirm");

        Transform trans = panelTrans.Find("managerCon");
        txt_mgr = UIUtility.GetComponentByChild<Text>(trans, "txt_content");

        trans = panelTrans.Find("infoCon");
        npcCon = trans.Find("NpcHeadItemUI");
        // The ability, HP and experience views are created once here and only shown or hidden
        // afterwards, unlike npcUI and opBarUI.
        abilityUI = CommonClerkAbilityUI.GetNewEntity();
        abilityUI.SetParent(trans.Find("AbilityCon"));

        hpUI = CommonClerkHpUI.GetNewEntity();
        hpUI.SetParent(trans.Find("CommonClerkHpUI"));
        expUI = CommonClerkExpUI.GetNewEntity();
        expUI.SetParent(trans.Find("exp"));

        trans = trans.Find("skills");
        txt_1 = trans.Find("txt_1").GetComponent<Text>();
        // The skill view wraps an existing child object instead of loading a prefab.
        skillUI = new CommonClerkSkillUI(trans.Find("content").gameObject);
        txt_noSkill = trans.Find("txt_noSkill").GetComponent<Text>();

        trans = panelTrans.Find("itemCon");
        itemCon = UIUtility.GetComponentByChild<RectTransform>(trans, "content");
        itemList = new List<ClerkTextBookItemUI>();
        dataList = new List<TextbookVO>();

        opBarHandleDic = new Dictionary<string, System.Action>();

        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["8_1"];
        txt_desc.text = configMgr.gameTextDic["8_2"];
        txt_1.text = configMgr.gameTextDic["c_9"];
        txt_noSkill.text = configMgr.gameTextDic["c_8"];

        // Dictionary.Add throws on a duplicate key, and this method runs again on every language
        // change, so the old entries are cleared first.
        opBarHandleDic.Clear();
        opBarHandleDic.Add(configMgr.gameTextDic["b_1"], OnBtnInfoClickHandle);
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();

        // The head item and option bar are created on each show and recycled in HideUI, so both
        // are null while the panel is hidden.
        if (npcUI == null)
        {
            npcUI = NpcHeadItemUI.GetNewEntity();
            npcUI.SetParent(npcCon);
            npcUI.transfrom.localScale = Vector3.one;
            npcUI.transfrom.anchoredPosition = Vector3.zero;
        }

        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;

            // The tip, buttons and back handler are set only when the bar is created, which
            // happens once per showing.
            opBarUI.SetTip(configMgr.gameTextDic["8_3"]);
            opBarUI.SetButtonHandle(opBarHandleDic);
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }

        abilityUI.ShowUI();
        expUI.ShowUI();
        hpUI.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
        if (npcUI != null)
        {
            UITools.RecoveryUIEntity(npcUI);
            npcUI = null;
        }
        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        abilityUI.HideUI();
        expUI.HideUI();
        hpUI.HideUI();

        clerkDA = null;
        mgrCDA = null;
        // Clears any skill selection so a later showing starts without one.
        skillUI.SetSelectItem(null);
        RemoveListener();

        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    protected override void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from adding each handler twice.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        skillUI.OnSelect.AddListener(OnSkillSelectHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        skillUI.OnSelect.RemoveListener(OnSkillSelectHandle);
    }

    private void OnBtnInfoClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // The panel deactivates itself while ClerkInfoUI is open and turns back on from that UI's
        // OnHide.
        transfrom.gameObject.SetActive(false);
        ClerkInfoUI.ShowClerkInfoUI(clerkDA, null);
        ClerkInfoUI.OnHide.AddListener((e) => {
            transfrom.gameObject.SetActive(true);
        });
    }

    private void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Paging stays within 1..totalPage; clicks at either end only play the sound.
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
            TextbookVO tbVO = selectItem.tbVO;
            // The textbook is removed before the roll, so it is used up whether training succeeds
            // or fails.
            BaseSingle<OfficeManager>.GetInstance().RemoveTextbook(tbVO.id, 1);

            int rate = ClerkFormulaUtility.Get培训成功机率(clerkDA, tbVO);
            ResultType type;
            string desc = "";
            // Random.Range with ints returns 0..99, so a rate of 30 succeeds on 30 of the 100
            // values; 100 or more always succeeds and 0 or less never does.
            if (UnityEngine.Random.Range(0, 100) < rate)
            {
                desc = BaseSingle<OfficeProductExecuteManager>.GetInstance().ExecuteTextbookEffect(clerkDA, tbVO.effect);
                // After a successful effect the ability view is refreshed so it shows the clerk's
                // new values.
                abilityUI.SetDataWithTrain(clerkDA);
                type = ResultType.Success;
            }
            else
            {
                type = ResultType.Fail;
            }

            transfrom.gameObject.SetActive(false);
            ShowTrainResultUI.ShowShowTrainResultUI(clerkDA, tbVO, type, desc);
            // Runs when the result UI completes; it counts the training, shows the panel again,
            // and rebuilds the list because the textbook count changed.
            ShowTrainResultUI.OnComplete.AddListener((e) => {
                BaseSingle<GameManager>.GetInstance().TrainClerkCount += 1;
                transfrom.gameObject.SetActive(true);

                InitData();
                // SetClerkInfo refreshes the clerk views and also runs InitData and SetCurrPage(1)
                // again.
                SetClerkInfo(clerkDA);
                if (dataList.Contains(tbVO))
                {
                    //still has
                    int index = dataList.IndexOf(tbVO);
                    // Returns to the page holding the same textbook: index 4 gives ceil(5 / 3) =
                    // 2, page 2, and slot 4 % 3 = 1, its second row.
                    SetCurrPage(Mathf.CeilToInt((index + 1) / (float)pageCount));
                    SetSelectItem(itemList[index % pageCount]);
                }
                else
                {
                    //not enough
                    if (currPage > totalPage)
                    {
                        // Keeps currPage within 1..totalPage; with an empty list totalPage is 0,
                        // and the next check lifts the page back to 1 so an empty page is shown.
                        currPage = totalPage;
                    }
                    if (currPage < 1)
                    {
                        currPage = 1;
                    }
                    SetCurrPage(currPage);
                }
            });
        }
    }

    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    private void SetClerkInfo(ClerkData cDA)
    {
        clerkDA = cDA;
        // mgrCDA is left null when no 首席人才官 manager exists, which the check below handles.
        BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席人才官, out mgrCDA);

        npcUI.SetData(clerkDA);
        abilityUI.SetDataWithTrain(clerkDA);
        hpUI.SetState(clerkDA);
        expUI.SetData(clerkDA);
        // A clerk with no skills gets the no-skill label instead of the skill list.
        if (clerkDA.skills.Count > 0)
        {
            skillUI.ShowUI();
            skillUI.SetData(clerkDA);
            txt_noSkill.gameObject.SetActive(false);
        }
        else
        {
            skillUI.HideUI();
            txt_noSkill.gameObject.SetActive(true);
        }

        if (mgrCDA != null && mgrCDA.HasMgrSkill())
        {
            ManagerSkillVO vo = configMgr.GetManagerSkillVO(mgrCDA.mgrSkill);
            ManagerEffectValueData data = vo.effect.effectValue as ManagerEffectValueData;
            // The manager's description is shown in full only when the skill targets 首席人才官;
            // otherwise it is wrapped in grey rich-text color.
            if (data.officeType == ClerkJobType.首席人才官)
            {
                txt_mgr.text = vo.desc;
            }
            else
            {
                txt_mgr.text = "<color=#aaaaaa>" + vo.desc + "</color>";
            }
        }
        else
        {
            txt_mgr.text = configMgr.gameTextDic["c_1"];
        }

        InitData();
        SetCurrPage(1);
    }

    private void InitData()
    {
        dataList.Clear();
        // IDs arrive as strings and are parsed with int.Parse, which throws on a non-numeric
        // entry.
        List<string> IDList = BaseSingle<OfficeManager>.GetInstance().GetHasTextbookList();

        ConfigManager configMgr = BaseSingle<ConfigManager>.GetInstance();

        TextbookVO data;
        foreach (var item in IDList)
        {
            data = configMgr.GetTextbookVO(int.Parse(item));
            // Only textbooks usable on the current clerk are listed, so clerkDA must be set before
            // this runs.
            if (data.CanUse(clerkDA))
            {
                dataList.Add(data);
            }
        }
        // For example, 7 usable textbooks give ceil(7 / 3) = 3 pages, and none gives 0.
        totalPage = Mathf.CeilToInt(dataList.Count / (float)pageCount);
    }

    protected void SetCurrPage(int p)
    {
        currPage = p;
        // d is the list offset of the page's first row; page 2 gives d = 3 and shows entries 3..5.
        int d = (currPage - 1) * pageCount;
        int count = 0;
        TextbookVO tbVO;

        for (int i = 0; i < pageCount; i++)
        {
            // Stops early on a last page with fewer than three textbooks.
            if (dataList.Count <= i + d)
            {
                break;
            }
            tbVO = dataList[i + d];
            ClerkTextBookItemUI item = GetItemEntity(i);
            item.ShowUI();
            item.SetSelect(false);
            item.SetData(tbVO, clerkDA);
            count++;
        }
        // Pooled rows beyond this page's count are hidden so stale rows from a fuller page
        // disappear.
        for (int i = count; i < itemList.Count; i++)
        {
            itemList[i].HideUI();
        }

        // The page buttons are shown only when there is more than one page, and each is disabled
        // at its end of the range.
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

        // Clearing first removes the old highlight and preview before the first row of the new
        // page is selected.
        SetSelectItem(null);
        if (dataList.Count > 0)
        {
            SetSelectItem(itemList[0]);
        }
        else
        {
            // SetSelectItem(null) leaves the confirm button unchanged, so an empty list disables
            // it here.
            btn_confirm.interactable = false;
        }
    }

    public ClerkTextBookItemUI GetItemEntity(int index)
    {
        ClerkTextBookItemUI item;
        // Rows are created only when the pool is too short; a new row is parented and wired to a
        // click listener once, so reuse never adds a second listener.
        if (index >= itemList.Count)
        {
            GameObject obj = Resources.Load<GameObject>("UI/ClerkTextBookItemUI");
            item = new ClerkTextBookItemUI(GameObject.Instantiate(obj) as GameObject);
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

    private void AddItemClickListener(ClerkTextBookItemUI ui)
    {
        ui.OnClick.AddListener((e) =>
        {
            // Clicking the already selected row does nothing, so its preview is not rebuilt.
            if (selectItem != ui)
            {
                SetSelectItem(ui);
            }
        });
    }

    /// <summary>
    /// Removes the old highlight, resets every preview through InitAddValue, then previews the new
    /// textbook; with null it shows plain abilities and hides the skill list.
    /// </summary>
    protected virtual void SetSelectItem(ClerkTextBookItemUI item)
    {
        if (selectItem != null)
        {
            selectItem.SetSelect(false);
        }

        selectItem = item;
        InitAddValue();
        if (selectItem != null)
        {
            btn_confirm.interactable = true;
            selectItem.SetSelect(true);
            SetTextbookValue();
        }
        else
        {
            abilityUI.ShowUI();
            skillUI.parent.gameObject.SetActive(false);
        }
    }

    private void OnSkillSelectHandle(EventData e)
    {
        ClerkSkillItemUI cItemUI = skillUI.GetSelectItem();
        // The tip panel opens only when a skill item is selected and has a cpVO to describe.
        if (cItemUI != null && cItemUI.cpVO != null)
        {
            SetPanelTipsActive(true);
        }
        else
        {
            SetPanelTipsActive(false);
        }
    }

    protected void SetPanelTipsActive(bool boo)
    {
        PanelTipsClerkSkillsUI panelTips = PanelTipsClerkSkillsUI.Instance;
        if (boo)
        {
            panelTips.ShowUI();
            // The tip panel is a shared Instance, so it is moved under this panel's tip container
            // only when it currently sits elsewhere.
            if (panelTips.parent != PanelTipsCon)
            {
                panelTips.SetParent(PanelTipsCon);
                panelTips.transfrom.anchoredPosition = Vector2.zero;
            }
            panelTips.SetData(skillUI.GetSelectItem().cpVO);
        }
        else
        {
            panelTips.HideUI();
        }
    }

    /// <summary>
    /// Resets every preview subview before a new textbook is previewed or the selection is cleared.
    /// </summary>
    private void InitAddValue()
    {
        abilityUI.SetDataWithTrain(clerkDA);
        skillUI.SetSelectItem(null);
        hpUI.SetImgStateActive(false);
        expUI.SetImgStateActive(false);
    }

    /// <summary>
    /// Starts from abilities shown and skills hidden, then marks the effect of the selected
    /// textbook by its effect type.
    /// </summary>
    private void SetTextbookValue()
    {

        abilityUI.ShowUI();
        skillUI.parent.gameObject.SetActive(false);
        StoreEffectType type = selectItem.tbVO.effect.type;
        if (type == StoreEffectType.教材Textbook_员工属性改变)
        {
            ProductEffectValueData_801 value = selectItem.tbVO.effect.effectValue as ProductEffectValueData_801;
            // The previewed gain is the manager bonus plus the textbook's own value, for example 2
            // + 5 = 7.
            int addValue = ClerkFormulaUtility.Get经理培训加成(mgrCDA) + value.addValue;
            // attType 0 applies the gain to every ClerkAbilityType; any other value is cast to a
            // single ability type.
            if (value.attType == 0)
            {
                foreach (ClerkAbilityType item in System.Enum.GetValues(typeof(ClerkAbilityType)))
                {
                    abilityUI.SetAddValue(clerkDA, item, addValue);
                }
            }
            else
            {
                abilityUI.SetAddValue(clerkDA , (ClerkAbilityType)value.attType , addValue);
            }
        }
        else if (type == StoreEffectType.教材Textbook_恢复体力)
        {
            hpUI.img_up.SetActive(true);
        }
        else if (type == StoreEffectType.教材Textbook_增加经验 || type == StoreEffectType.教材Textbook_升一级)
        {
            expUI.img_up.SetActive(true);
        }
        else if (type == StoreEffectType.教材Textbook_获得一个指定的癖好 || type == StoreEffectType.教材Textbook_去除一个随机癖好)
        {
            // For these two effect types, the skill list replaces the ability view.
            skillUI.parent.gameObject.SetActive(true);
            abilityUI.HideUI();
        }
        else if (type == StoreEffectType.教材Textbook_员工属性上限改变)
        {
            // Same rule as the attribute change above, but the gain goes to the ability caps
            // through SetAddPotential.
            ProductEffectValueData_807 value = selectItem.tbVO.effect.effectValue as ProductEffectValueData_807;
            int addValue = ClerkFormulaUtility.Get经理培训加成(mgrCDA) + value.addValue;
            if (value.attType == 0)
            {
                foreach (ClerkAbilityType item in System.Enum.GetValues(typeof(ClerkAbilityType)))
                {
                    abilityUI.SetAddPotential(clerkDA, item, addValue);
                }
            }
            else
            {
                abilityUI.SetAddPotential(clerkDA, (ClerkAbilityType)value.attType, addValue);
            }
        }
    }
}
