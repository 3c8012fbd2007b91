/*
 * Shows a popup with one clerk's details, split into an info tab and a mood tab, and can page
 * through a list of clerks. ShowClerkInfoUI asks UIManager to show the popup, then calls SetData
 * on the static Instance. SetData picks the clerk and the page index, and RenderPanel passes that
 * clerk to whichever tab SetPanelType activates. Showing sends PAUSE_GAME and hiding sends
 * PLAY_GAME; hiding also recycles the option bar and fires, then clears, the OnHide listeners.
 * ClerkInfoUI_InfoCon fills in stats, skills and the manager skill, and ClerkInfoUI_MoodCon builds
 * mood-contribution rows from reusable ClerkInfoMoodListItemUI entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 员工信息页面
/// </summary>
public class ClerkInfoUI : BaseCustomUI
{
    #region UI相关
    /// <summary>
    /// Assigned at the end of InitUI. GetSelectIndex and ShowClerkInfoUI read it without a null
    /// check, so they need the popup to have been built once. The most recently built instance
    /// replaces any earlier one.
    /// </summary>
    private static ClerkInfoUI Instance;
    /// <summary>
    /// Created lazily by OnHide. HideUI dispatches it and then removes every listener, so a
    /// subscription lasts for one showing only.
    /// </summary>
    private static EventDispatcher<EventData> onHideDispatcher;


    /// <summary>
    /// 获取选择的索引
    /// </summary>
    /// <returns></returns>
    public static int GetSelectIndex()
    {
        // currIndex changes only in SetCurrIndex. When the popup was opened without a usable list,
        // this returns whatever index was set last, or 0 if none was ever set.
        return Instance.currIndex;
    }

    /// <summary>
    /// 显示员工信息页面
    /// </summary>
    /// <param name="data"></param>
    /// <param name="list"></param>
    public static void ShowClerkInfoUI(ClerkData data, List<ClerkData> list = null)
    {
        // The show request comes before SetData. RenderPanel closes the popup when opBarUI is
        // null, and opBarUI is created in ShowUI.
        UIManager.GetInstance().ShowUI(UIName, UITools.PopLayer);
        // list may be null or may not contain data; in either case SetData falls back to showing
        // that single clerk without page controls.
        Instance.SetData(data, list);
    }



    /// <summary>
    /// Key used with UIManager both here and in OnBtnBackClickHandle to show and hide this popup.
    /// </summary>
    public const string UIName = "ClerkInfoUI";

    Button btn_type1, btn_type2;
    ClerkInfoUI_InfoCon infoUI;
    ClerkInfoUI_MoodCon moodUI;
    GameObject pageCon;
    Text txt_page;
    Button btn_prePage, btn_nextPage;


    /// <summary>
    /// Maps an option-bar button label to its click handler. RenderUIText fills it, and ShowUI
    /// passes it to the option bar when the bar is created.
    /// </summary>
    Dictionary<string, System.Action> opBarHandleDic;

    /// <summary>
    /// 选项栏
    /// </summary>
    CommonOptionBarUI opBarUI;

    /// <summary>
    /// 当前页面类型
    /// </summary>
    int panelType;

    /// <summary>
    /// 当前索引
    /// </summary>
    int currIndex;

    /// <summary>
    /// 员工列表数据
    /// </summary>
    List<ClerkData> clerkList;

    /// <summary>
    /// 当前员工数据
    /// </summary>
    ClerkData clerkDA;


    /// <summary>
    /// Localized rename label; it is also the key for the rename handler in opBarHandleDic.
    /// </summary>
    string btnText;

    /// <summary>
    /// Tip template. RenderPanel replaces "[name]" in it with the clerk's colored name.
    /// </summary>
    string panelText1;


    #region Inits



    /// <summary>
    /// Listeners added here are called once, with null event data, when the popup hides, and are
    /// then removed.
    /// </summary>
    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
            { onHideDispatcher = new EventDispatcher<EventData>(); }

            return onHideDispatcher;
        }
    }





    public ClerkInfoUI(GameObject _assets) : base(_assets)
    {
    }


    /// <summary>
    /// Looks up child objects by fixed names. If a child is renamed, Find returns null and the
    /// following GetComponent or gameObject access fails.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        infoUI = new ClerkInfoUI_InfoCon(transfrom.Find("panel_info").gameObject);
        moodUI = new ClerkInfoUI_MoodCon(transfrom.Find("panel_mood").gameObject);

        Transform pageTf = transfrom.Find("pageCon");
        pageCon = pageTf.gameObject;
        txt_page = pageTf.Find("txt_page").GetComponent<Text>();
        btn_nextPage = pageTf.Find("btn_nextPage").GetComponent<Button>();
        btn_prePage = pageTf.Find("btn_prePage").GetComponent<Button>();


        Transform btnTf = transfrom.Find("btnCon");
        btn_type1 = btnTf.Find("btn_type1").GetComponent<Button>();
        btn_type2 = btnTf.Find("btn_type2").GetComponent<Button>();
        opBarHandleDic = new Dictionary<string, System.Action>();
        Instance = this;
    }

    /// <summary>
    /// The handler dictionary is cleared before Add because Dictionary.Add throws on a duplicate
    /// key, so a second run of this method would otherwise fail.
    /// </summary>
    protected override void RenderUIText()
    {
        base.RenderUIText();
        btn_type1.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_4"];
        btn_type2.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_5"];

        panelText1 = configMgr.gameTextDic["5_1"];
        btnText = configMgr.gameTextDic["b_6"];

        opBarHandleDic.Clear();
        opBarHandleDic.Add(btnText, OnBtnRenameClickHnalde);
    }


    #endregion


    /// <summary>
    /// AddListener is called on every showing, and the option bar is created only when absent;
    /// HideUI recycles it and sets it to null, so each showing gets a fresh bar.
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            // Moved to the last sibling so the bar draws above the tab panels.
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetButtonHandle(opBarHandleDic);
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }
        // Paired with the PLAY_GAME event that HideUI sends.
        EventData eventData = new EventData("PAUSE_GAME");
        eventData.SetParameter("ui", this);
        eventData.Send();
        eventData.CleanUp();
        // Every opening starts on the info tab; SetData, which runs afterwards, renders type 1.
        this.panelType = 1;

    }

    /// <summary>
    /// Hides both tabs, recycles the option bar, notifies and clears OnHide listeners, drops the
    /// clerk references, then sends PLAY_GAME.
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        infoUI.HideUI();
        moodUI.HideUI();

        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }
        if (onHideDispatcher != null)
        {
            // Listeners receive null as the event data, so they must not read parameters from it.
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }

        clerkDA = null;
        clerkList = null;
        EventData eventData = new EventData("PLAY_GAME");
        eventData.SetParameter("ui", this);
        eventData.Send();
        eventData.CleanUp();

    }

    /// <summary>
    /// Removing first keeps the handlers from being attached twice, since a UnityEvent accepts the
    /// same delegate more than once.
    /// </summary>
    protected override void AddListener()
    {
        RemoveListener();
        btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
        btn_type1.onClick.AddListener(OnBtnType1ClickHandle);
        btn_type2.onClick.AddListener(OnBtnType2ClickHandle);
    }



    protected override void RemoveListener()
    {
        btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
        btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
        btn_type1.onClick.RemoveListener(OnBtnType1ClickHandle);
        btn_type2.onClick.RemoveListener(OnBtnType2ClickHandle);
    }
    #endregion

    #region Btn Event

    /// <summary>
    /// A click on the tab that is already active only plays the sound and does not re-render.
    /// </summary>
    private void OnBtnType1ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (panelType != 1)
        {
            SetPanelType(1);
        }
    }


    private void OnBtnType2ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (panelType != 2)
        {
            SetPanelType(2);
        }
    }


    /// <summary>
    /// 点击重命名按钮
    /// </summary>
    private void OnBtnRenameClickHnalde()
    {
        // Deactivates this GameObject directly instead of hiding through UIManager, so HideUI does
        // not run and the current clerk and list stay in place while the rename UI is open.
        UITools.PlayBtnClickSFX();

        this.gameObject.SetActive(false);
        ClerkRenameUI.ShowClerkRenameUI(clerkDA);
        // Writes the new name into the same ClerkData object held here, re-renders the tip and
        // active tab, then sends CLERK_RENAME.
        ClerkRenameUI.OnRename.AddListener((e) =>
        {
            clerkDA.name = e.GetParameter<string>("name");
            RenderPanel();
            eventMgr.Send("CLERK_RENAME");
        });
        // Reactivates this popup when the rename UI closes.
        ClerkRenameUI.OnHide.AddListener((e) =>
        {
            this.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Hiding through UIManager, rather than deactivating, is what triggers HideUI and its
        // cleanup.
        UIManager.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// 点击下一页按钮
    /// </summary>
    private void OnBtnNextPageClickHandle()
    {
        UITools.PlayBtnClickSFX();

        // Wraps around. With 3 clerks, index 2 goes to 0. The page buttons sit inside pageCon,
        // which is active only when clerkList is set, so clerkList is non-null here.
        if (currIndex < clerkList.Count - 1)
        {
            // The pre-increment updates the field, and SetCurrIndex then stores the same value
            // again.
            SetCurrIndex(++currIndex);
        }
        else
        {
            SetCurrIndex(0);
        }
    }

    /// <summary>
    /// 点击上一页按钮
    /// </summary>
    private void OnBtnPrePageClickHandle()
    {
        UITools.PlayBtnClickSFX();

        // Wraps backwards. With 3 clerks, index 0 goes to 2.
        if (currIndex > 0)
        {
            SetCurrIndex(--currIndex);
        }
        else
        {
            SetCurrIndex(clerkList.Count - 1);
        }
    }

    #endregion

    #region About Rendering Functions
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_clerkDA">员工数据</param>
    /// <param name="_clerkList">员工列表</param>
    private void SetData(ClerkData _clerkDA, List<ClerkData> _clerkList)
    {
        // If the clerk is found in the list, page mode starts at its position. For example, a
        // 4-clerk list with the clerk at position 2 shows "3/4". Otherwise the list is discarded
        // and the page controls are hidden.
        this.clerkDA = _clerkDA;
        this.clerkList = _clerkList;
        if (clerkList != null)
        {
            if (clerkList.IndexOf(clerkDA) != -1)
            {
                pageCon.SetActive(true);
                SetCurrIndex(clerkList.IndexOf(clerkDA));
            }
            else
            {
                // Dropping the list makes GetSelectIndex and the hidden page buttons irrelevant
                // for this showing.
                clerkList = null;
                pageCon.SetActive(false);
                RenderPanel();
            }
        }
        else
        {
            pageCon.SetActive(false);
            RenderPanel();
        }
    }


    /// <summary>
    /// 设置索引
    /// </summary>
    /// <param name="index"></param>
    private void SetCurrIndex(int index)
    {
        // Needs a non-null clerkList and an index from 0 to Count - 1. The clerk at that index
        // replaces clerkDA before rendering.
        this.currIndex = index;
        this.clerkDA = clerkList[currIndex];

        RenderPanel();


        // A one-clerk list hides both arrows but still shows "1/1".
        if (clerkList.Count > 1)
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
        // Shows the position counting from 1. For example, index 0 of 5 clerks gives "1/5".
        txt_page.text = (currIndex + 1) + "/" + clerkList.Count;
    }



    /// <summary>
    /// 渲染页面
    /// </summary>
    private void RenderPanel()
    {
        // With no option bar or no clerk, the popup closes itself through the back handler, which
        // also plays the click sound.
        if (opBarUI == null || clerkDA == null)
        {
            OnBtnBackClickHandle();
        }
        else
        {
            opBarUI.SetTip(panelText1.Replace("[name]", clerkDA.ColorName));
            // Re-applies the current tab so the active panel receives the clerk that was just
            // selected.
            SetPanelType(panelType);
        }
    }

    /// <summary>
    /// 设置页面类型
    /// </summary>
    /// <param name="type"></param>
    private void SetPanelType(int type)
    {
        // The active tab gets the btnTab-d sprite and the other tab gets btnTab. A type other than
        // 1 or 2 is stored, but no panel is shown or filled.
        this.panelType = type;
        switch (panelType)
        {
            case 1:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                // ShowUI runs before SetData because the sub-panels create their NPC head item in
                // ShowUI, and SetData writes to it.
                infoUI.ShowUI();
                moodUI.HideUI();
                infoUI.SetData(clerkDA);
                break;
            case 2:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
                infoUI.HideUI();
                moodUI.ShowUI();
                moodUI.SetData(clerkDA);
                break;
        }
    }

    #endregion
}



/// <summary>
/// Info tab: shows the clerk's name, salary, mood icon, education, major, description, HP,
/// experience, abilities, skills and manager skill. It also places the shared skill tip popup under
/// PanelTipsCon when a skill is selected.
/// </summary>
public class ClerkInfoUI_InfoCon : BaseCustomUI
{
    #region UI相关

    Text txt_title;

    Text txt_nameName, txt_salary;

    Text txt_1;

    Text txt_desc;

    Text txt_edu, txt_major;


    Image icon_mood;

    Transform npcCon;
    NpcHeadItemUI npcUI;

    CommonClerkExpUI expUI;
    Text txt_exp;


    /// <summary>
    /// 员工面板管理
    /// </summary>
    CommonClerkHpUI hpUI;

    /// <summary>
    /// 无技能提示
    /// </summary>
    Text txt_noSkill;

    Text txt_2;

    /// <summary>
    /// 员工能力技能统计
    /// </summary>
    CommonClerkSkillUI skillUI;

    /// <summary>
    /// 能力详情窗口父层
    /// </summary>
    RectTransform PanelTipsCon;

    /// <summary>
    /// 员工基础能力
    /// </summary>
    CommonClerkAbilityUI abilityUI;


    Text txt_mgrSkill;
    Text txt_mgrInfo;


    string panelText1;
    string panelText2;
    #endregion


    #region Inits


    #region INIT

    public ClerkInfoUI_InfoCon(GameObject _assets) : base(_assets)
    {

    }

    /// <summary>
    /// The HP, experience and ability widgets are created once here and are then only shown and
    /// hidden. abilityTf is reused as a cursor for several successive child lookups.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        // Parent used for the shared skill tip popup in SetPanelTipsActive.
        PanelTipsCon = GetComponentByChild<RectTransform>("PanelTipsCon");

        txt_title = transfrom.Find("txt_title").GetComponent<Text>();
        txt_nameName = GetComponentByChild<Text>("txt_nameName");
        txt_salary = GetComponentByChild<Text>("txt_salary");
        txt_1 = txt_salary.transform.Find("txt_1").GetComponent<Text>();

        icon_mood = GetComponentByChild<Image>("icon_mood");

        RectTransform infoTf = GetComponentByChild<RectTransform>("info");
        txt_edu = infoTf.GetComponentByChild<Text>("txt_edu");
        txt_major = infoTf.GetComponentByChild<Text>("txt_major");

        hpUI = CommonClerkHpUI.GetNewEntity();
        hpUI.SetParent(infoTf.Find("CommonClerkHpUI"));

        expUI = CommonClerkExpUI.GetNewEntity();
        expUI.SetParent(infoTf.Find("exp"));

        npcCon = infoTf.Find("NpcHeadItemUI");

        RectTransform abilityTf = GetComponentByChild<RectTransform>("stat_ability");

        abilityUI = CommonClerkAbilityUI.GetNewEntity();
        abilityUI.transfrom.SetParent(abilityTf.Find("CommonClerkAbilityUI"));
        abilityUI.transfrom.anchoredPosition = Vector2.zero;
        txt_desc = abilityTf.GetComponentByChild<Text>("txt_desc");

        abilityTf = abilityTf.GetComponentByChild<RectTransform>("manager");

        RectTransform skillRtf = GetComponentByChild<RectTransform>("skills");

        txt_2 = skillRtf.Find("txt_2").GetComponent<Text>();


        skillUI = new CommonClerkSkillUI(skillRtf.Find("content").gameObject);
        txt_noSkill = skillRtf.Find("txt_noSkill").GetComponent<Text>();

        abilityTf = GetComponentByChild<RectTransform>("mgrSkill");
        txt_mgrSkill = abilityTf.GetComponentByChild<Text>("txt_mgrSkill");
        txt_mgrInfo = abilityTf.GetComponentByChild<Text>("txt_mgrInfo");

    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["5_2"];
        txt_1.text = configMgr.gameTextDic["5_3"];

        txt_2.text = configMgr.gameTextDic["c_9"];

        txt_noSkill.text = configMgr.gameTextDic["c_8"];


        // Placeholder texts shown by SetData when the clerk has no manager skill.
        panelText1 = configMgr.gameTextDic["5_6"];
        panelText2 = configMgr.gameTextDic["5_7"];
    }

    #endregion



    #endregion


    /// <summary>
    /// A new NpcHeadItemUI is taken on each showing and recycled on hide; SetData requires it to
    /// exist.
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();

        if (npcUI == null)
        {
            npcUI = NpcHeadItemUI.GetNewEntity();
            npcUI.SetParent(npcCon);
            npcUI.transfrom.localScale = Vector3.one;
            npcUI.transfrom.anchoredPosition = Vector3.zero;
        }


        expUI.ShowUI();
        abilityUI.ShowUI();
        hpUI.ShowUI();
        AddListener();
    }


    public override void HideUI()
    {
        base.HideUI();

        if (npcUI != null)
        {
            UITools.RecoveryUIEntity(npcUI);
            npcUI = null;
        }
        // Clears the skill selection so the next showing starts with no skill selected.
        skillUI.SetSelectItem(null);
        expUI.HideUI();
        hpUI.HideUI();
        abilityUI.HideUI();

        RemoveListener();
    }

    #region 


    protected override void AddListener()
    {
        RemoveListener();
        skillUI.OnSelect.AddListener(OnSkillSelectHandle);

    }

    protected override void RemoveListener()
    {
        skillUI.OnSelect.RemoveListener(OnSkillSelectHandle);
    }

    #endregion




    #region About Rendering Functions


    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="clerkDA">员工数据</param>
    public void SetData(ClerkData clerkDA)
    {
        // The config record for the clerk's major type supplies the major name and the default
        // description. Special clerks use their own spVO description instead.
        ClerkAttribVO cavo = BaseSingle<ConfigManager>.GetInstance().GetClerkAttribVO(clerkDA.majorType);

        npcUI.SetData(clerkDA);

        txt_nameName.text = clerkDA.ColorName;

        txt_edu.text = clerkDA.EduName;

        txt_major.text = cavo.major;

        if (clerkDA.IsSPClerk)
        {
            txt_desc.text = clerkDA.spVO.desc;
        }
        else
        {
            txt_desc.text = cavo.desc;
        }

        expUI.SetData(clerkDA);

        // An empty skill list hides the skill widget and shows the no-skill text.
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

        txt_salary.text = clerkDA.Salary + "";

        // Loads the mood sprite from "Image/Icon/" followed by the clerk's MoodIcon name.
        icon_mood.sprite = Resources.Load<Sprite>("Image/Icon/" + clerkDA.MoodIcon);

        hpUI.SetState(clerkDA);

        abilityUI.SetDataWithAddValue(clerkDA);



        // With a manager skill, the office name appears in brackets and the description in a
        // second colored line. Without one, the placeholder texts are used.
        if (clerkDA.HasMgrSkill())
        {
            ManagerSkillVO msvo = BaseSingle<ConfigManager>.GetInstance().GetManagerSkillVO(clerkDA.mgrSkill);
            txt_mgrSkill.text = "<color=#ffcc00>[" + msvo.OfficeName + "]</color>";
            txt_mgrInfo.text = "<color=#00ff00>" + msvo.desc + "</color>";
        }
        else
        {
            txt_mgrSkill.text = panelText1;
            txt_mgrInfo.text = panelText2;
        }
    }


    /// <summary>
    /// The tip is shown only when a selected item exists and carries a cpVO; any other selection
    /// hides it.
    /// </summary>
    private void OnSkillSelectHandle(EventData e)
    {
        ClerkSkillItemUI item = skillUI.GetSelectItem();
        if (item != null && item.cpVO != null)
        {
            SetPanelTipsActive(true);
        }
        else
        {
            SetPanelTipsActive(false);
        }
    }

    /// <summary>
    /// Uses the shared tip instance. It is moved under PanelTipsCon and placed at the origin only
    /// when it has a different parent. Calling with true requires a selected item, because its cpVO
    /// is read; OnSkillSelectHandle checks this first.
    /// </summary>
    protected void SetPanelTipsActive(bool boo)
    {
        var instance = PanelTipsClerkSkillsUI.Instance;
        if (boo)
        {
            instance.ShowUI();
            if (instance.parent != PanelTipsCon)
            {
                instance.SetParent(PanelTipsCon);
                instance.transfrom.anchoredPosition = Vector2.zero;
            }
            instance.SetData(skillUI.GetSelectItem().cpVO);
        }
        else
        {
            instance.HideUI();
        }
    }


    #endregion
}



/// <summary>
/// Mood tab: shows the mood value, the mood icon and text, a health line, and one row per mood
/// contribution. The rows come from a growing pool that is reused on each SetData.
/// </summary>
public class ClerkInfoUI_MoodCon : BaseCustomUI
{
    #region UI相关


    Text txt_title;

    Text txt_moodValue;
    Text txt_moodDesc;
    Image img_moodIcon;

    Transform npcCon;
    NpcHeadItemUI npcUI;

    RectTransform itemCon;

    Text txt_1, txt_hpInfp;

    List<ClerkInfoMoodListItemUI> itemList;

    #endregion


    #region Inits


    #region INIT

    public ClerkInfoUI_MoodCon(GameObject _assets) : base(_assets)
    {

    }

    /// <summary>
    /// itemCon is walked through moodCon, then scrView, then itemCon. txt_1 is read from moodCon
    /// before the variable is reassigned.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        txt_title = transfrom.Find("txt_title").GetComponent<Text>();

        RectTransform headInfoTf = GetComponentByChild<RectTransform>("headInfo");

        txt_hpInfp = headInfoTf.GetComponentByChild<Text>("txt_hpInfp");
        txt_moodValue = headInfoTf.GetComponentByChild<Text>("txt_moodValue");
        txt_moodDesc = headInfoTf.GetComponentByChild<Text>("txt_moodDesc");
        img_moodIcon = headInfoTf.GetComponentByChild<Image>("img_moodIcon");
        npcCon = headInfoTf.Find("NpcHeadItemUI");

        itemCon = GetComponentByChild<RectTransform>("moodCon");
        txt_1 = itemCon.Find("txt_1").GetComponent<Text>();
        itemCon = itemCon.GetComponentByChild<RectTransform>("scrView");
        itemCon = itemCon.GetComponentByChild<RectTransform>("itemCon");

        // Row pool that GetItem fills in order. Rows are hidden but never released, so later
        // renders reuse them.
        itemList = new List<ClerkInfoMoodListItemUI>();

    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["5_8"];
        txt_1.text = configMgr.gameTextDic["5_9"];
    }


    #endregion



    #endregion


    /// <summary>
    /// Only the NPC head item is created here; the mood rows are kept in itemList across showings.
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        if (npcUI == null)
        {
            npcUI = NpcHeadItemUI.GetNewEntity();
            npcUI.SetParent(npcCon);
            npcUI.transfrom.localScale = Vector3.one;
            npcUI.transfrom.anchoredPosition = Vector3.zero;
        }

    }


    /// <summary>
    /// Recycles the NPC head item; pooled rows remain children of itemCon.
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();

        if (npcUI != null)
        {
            UITools.RecoveryUIEntity(npcUI);
            npcUI = null;
        }
    }

    #region 09



    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="clerkDA">员工数据</param>
    public void SetData(ClerkData clerkDA)
    {
        npcUI.SetData(clerkDA);
        // The mood is shown out of a fixed 100.
        txt_moodValue.text = clerkDA.Mood + "/" + "<color=#ffcc00>100</color>";
        ClerkMoodVO vo = clerkDA.GetClerkMoodVO();
        img_moodIcon.sprite = Resources.Load<Sprite>("Image/Icon/" + vo.icon);
        txt_moodDesc.text = vo.text.Replace("[clerkName]", clerkDA.ColorName);

        string hp = "";
        // Builds the health line. Sick adds the 生病 tag. A tiredFeedback of -6 or less adds 过劳, and
        // from -5 to -3 adds 疲劳; for example, -4 adds only 疲劳. With no tag at all, 健康 is shown.
        if (clerkDA.IsSick)
        {
            hp += " <color=#4C82FB>生病</color>";
        }

        if (clerkDA.moodDA.tiredFeedback <= -6)
        {
            hp += " <color=#ff0000>过劳</color>";
        }
        else if (clerkDA.moodDA.tiredFeedback <= -3)
        {
            hp += " <color=#ff0000>疲劳</color>";
        }

        if (hp == "")
        {
            hp += " <color=#00ff00>健康</color>";
        }

        txt_hpInfp.text = "身体状况" + " : " + hp;


        ConfigManager configMgr = BaseSingle<ConfigManager>.GetInstance();

        // Counts the rows filled so far. Every GetItem(index) is followed by index++, so rows are
        // filled in order from 0.
        int index = 0;

        int num;

        ClerkInfoMoodListItemUI listItemUI;

        // A clerk with the 癖好_无心 effect gets a single gray row with the value 50, and every other
        // contribution is skipped.
        if (clerkDA.Has特殊癖好效果(StoreEffectType.癖好_无心))
        {
            listItemUI = GetItem(index);
            //受限于''无心''这一特性，该角色的心情被锁定为50
            listItemUI.txt_value.text = 50 + "";
            listItemUI.txt_value.color = Color.gray;
            listItemUI.txt_desc.text = "......";
            index++;
        }
        else
        {
            // The job row is always added, with a plus sign prefixed to the value.
            num = clerkDA.moodDA.GetJobMood();
            listItemUI = GetItem(index);
            listItemUI.txt_value.text = "+" + num;
            listItemUI.txt_value.color = Color.green;
            listItemUI.txt_desc.text = configMgr.gameTextDic["5_10"].Replace("[job]", clerkDA.JobName);
            index++;

            // When set, every negative contribution is shown as a gray "-0" instead of its red
            // value.
            bool ignoreNegativeFactors = clerkDA.Has特殊癖好效果(StoreEffectType.癖好_不会产生负面情绪);

            // Clerks with the 癖好_老实人 effect get a fixed +20 row with the 5_12 text instead of the
            // salary-match row.
            if (!clerkDA.Has特殊癖好效果(StoreEffectType.癖好_老实人))
            {
                //属性与员工匹配度贡献的心情值
                ClerkSalaryMoodVO csmvo = clerkDA.GetClerkSalaryMoodVO();
                num = csmvo.mood;
                // A zero contribution adds no row; the same holds for the duty, tired and other
                // entries below.
                if (num != 0)
                {
                    listItemUI = GetItem(index);
                    if (num > 0)
                    {
                        listItemUI.txt_value.text = "+" + num;
                        listItemUI.txt_value.color = Color.green;
                    }
                    else
                    {
                        if (ignoreNegativeFactors)
                        {
                            listItemUI.txt_value.text = "-0";
                            listItemUI.txt_value.color = Color.gray;
                        }
                        else
                        {
                            listItemUI.txt_value.text = num + "";
                            listItemUI.txt_value.color = Color.red;
                        }
                    }

                    listItemUI.txt_desc.text = configMgr.gameTextDic["5_11"].Replace("[text]", csmvo.attitudeText);
                    index++;
                }
            }
            else
            {
                listItemUI = GetItem(index);
                listItemUI.txt_value.text = "+" + 20;
                listItemUI.txt_value.color = Color.green;
                listItemUI.txt_desc.text = configMgr.gameTextDic["5_12"];
                index++;
            }



            //是否加班贡献（工资机制）
            num = clerkDA.moodDA.GetDutyMood();
            // Positive duty mood uses the 5_13 text and negative duty mood uses 5_14; the value
            // color follows the sign and ignoreNegativeFactors.
            if (num != 0)
            {
                listItemUI = GetItem(index);
                if (num > 0)
                {
                    listItemUI.txt_value.text = "+" + num;
                    listItemUI.txt_value.color = Color.green;
                    listItemUI.txt_desc.text = configMgr.gameTextDic["5_13"];
                }
                else
                {
                    if (ignoreNegativeFactors)
                    {
                        listItemUI.txt_value.text = "-0";
                        listItemUI.txt_value.color = Color.gray;
                    }
                    else
                    {
                        listItemUI.txt_value.text = num + "";
                        listItemUI.txt_value.color = Color.red;
                    }
                    listItemUI.txt_desc.text = configMgr.gameTextDic["5_14"];
                }

                index++;
            }


            //该员工工作量贡献的心情值
            num = clerkDA.moodDA.GetTiredMood();
            // Any nonzero tired mood is shown as a penalty, either in red or as a gray "-0", and
            // never in green.
            if (num != 0)
            {
                listItemUI = GetItem(index);
                if (ignoreNegativeFactors)
                {
                    listItemUI.txt_value.text = "-0";
                    listItemUI.txt_value.color = Color.gray;
                }
                else
                {
                    listItemUI.txt_value.text = num + "";
                    listItemUI.txt_value.color = Color.red;
                }
                listItemUI.txt_desc.text = configMgr.gameTextDic["5_15"];
                index++;
            }


            //该员工上班时间段贡献的心情值
            num = clerkDA.moodDA.GetWorkDayMood();
            // Only the exact values 5 and 10 add a row, each with its own text; any other value
            // adds nothing.
            if (num == 5)
            {
                listItemUI = GetItem(index);
                listItemUI.txt_value.text = "+" + num;
                listItemUI.txt_value.color = Color.green;
                listItemUI.txt_desc.text = configMgr.gameTextDic["5_16"];
                index++;
            }
            else if (num == 10)
            {
                listItemUI = GetItem(index);
                listItemUI.txt_value.text = "+" + num;
                listItemUI.txt_value.color = Color.green;
                listItemUI.txt_desc.text = configMgr.gameTextDic["5_17"];
                index++;
            }

            Dictionary<string, int> otherMoodDic = clerkDA.moodDA.otherMood;
            int moodIndex;
            ClerkMoodIndexVO cmivo;
            // Each key is parsed with int.Parse, which throws on a non-numeric key, and is used to
            // look up the row text. Values are capped for display: 150 shows "++", -120 shows
            // "--", 30 shows "+30". A zero value falls into the negative branch.
            foreach (string key in otherMoodDic.Keys)
            {
                moodIndex = int.Parse(key);
                cmivo = configMgr.GetClerkMoodIndexVO(moodIndex);

                listItemUI = GetItem(index);
                listItemUI.txt_desc.text = cmivo.moodText;

                num = otherMoodDic[key];
                if(num > 0)
                {
                    if (num > 99)
                    {
                        listItemUI.txt_value.text = "++";
                    }
                    else
                    {
                        listItemUI.txt_value.text = "+" + num;
                    }
                    listItemUI.txt_value.color = Color.green;
                }
                else
                {
                    if (ignoreNegativeFactors)
                    {
                        listItemUI.txt_value.text = "-0";
                        listItemUI.txt_value.color = Color.gray;
                    }
                    else
                    {
                        if (num < -99)
                        {
                            listItemUI.txt_value.text = "--";
                        }
                        else
                        {
                            listItemUI.txt_value.text = num + "";
                        }
                        listItemUI.txt_value.color = Color.red;
                    }
                }

                index++;
            }
        }



        //清除多余的
        for (int i = index; i < itemList.Count; i++)
        {
            itemList[i].HideUI();
        }
    }

    /// <summary>
    /// Returns the pooled row at index, or creates one and appends it. Appending keeps the list
    /// aligned because callers ask for consecutive indices starting at 0. The row is shown in both
    /// cases.
    /// </summary>
    private ClerkInfoMoodListItemUI GetItem(int index)
    {
        ClerkInfoMoodListItemUI item;
        if (itemList.Count > index)
        {
            item = itemList[index];
        }
        else
        {
            item = ClerkInfoMoodListItemUI.GetNewEntity();
            item.SetParent(itemCon);
            itemList.Add(item);
        }
        item.ShowUI();
        return item;
    }

    #endregion


}

/// <summary>
/// One mood row. Each GetNewEntity call loads and instantiates the "UI/ClerkInfoMoodListItemUI"
/// prefab.
/// </summary>
public class ClerkInfoMoodListItemUI : BaseUI
{
    public Text txt_desc;
    public Text txt_value;


    public static ClerkInfoMoodListItemUI GetNewEntity()
    {
        return new ClerkInfoMoodListItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/ClerkInfoMoodListItemUI")));
    }

    public ClerkInfoMoodListItemUI(GameObject _assets) : base(_assets)
    {
    }

    /// <summary>
    /// Both text fields are public so ClerkInfoUI_MoodCon can write the description, value and
    /// color directly.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        txt_desc = GetComponentByChild<Text>("txt_desc");
        txt_value = GetComponentByChild<Text>("txt_value");
    }
}
