/*
 * Shows a popup where the player switches a clerk's four duties on or off with toggles, previews
 * the resulting mood icon, and commits the choice after a conversation. ShowClerkDutyUI shows the
 * popup by name through UIManager and loads the clerk into the static Instance set by InitUI;
 * SetClerkInfo needs the pooled head and option-bar children that ShowUI creates. Each toggle
 * change recolours its row and calls RefreshFeedback, which sums mood sources with GetDutyMood and
 * enables confirm only when the toggles differ from the clerk's stored duties. Confirm opens
 * ConversationUI and writes the duties back when it closes; HideUI returns the pooled children and
 * notifies OnHide subscribers once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClerkDutyUI : BaseCustomUI
{
    /// <summary>
    /// Assigned at the end of InitUI and read by ShowClerkDutyUI, so the static entry point works
    /// only once InitUI has run.
    /// </summary>
    private static ClerkDutyUI Instance;
    /// <summary>
    /// Created lazily by OnHide. HideUI fires it once with null data and then drops every listener,
    /// so a subscriber is notified for a single hide only.
    /// </summary>
    private static EventDispatcher<EventData> onHideDispatcher;
    /// <summary>
    /// SetClerkInfo reads data and the npcUI and opBarUI children that ShowUI creates, so this
    /// fails on null data or if those children are absent.
    /// </summary>
    public static void ShowClerkDutyUI(ClerkData data)
    {
        UIManager uimgr = BaseSingle<UIManager>.GetInstance();
        uimgr.ShowUI(UIName, UITools.PopLayer);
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
    /// Key passed to UIManager both to show and to hide this popup.
    /// </summary>
    public const string UIName = "ClerkDutyUI";

    /// <summary>
    /// Container that SetPanelTipsActive moves the shared skill tips panel into.
    /// </summary>
    private RectTransform PanelTipsCon;
    private Button btn_confirm;

    private Transform npcCon;
    private NpcHeadItemUI npcUI;
    private Image icon_feedback;
    private Text txt_name;
    private CommonClerkSkillUI skillUI;
    private Text txt_noSkill;
    private Text txt_speed;

    private Toggle cash_tog;
    private Text cash_name;
    private Text cash_ability;
    private Text cash_mood;

    private Toggle load_tog;
    private Text load_name;
    private Text load_ability;
    private Text load_mood;

    private Toggle build_tog;
    private Text build_name;
    private Text build_ability;
    private Text build_mood;

    private Toggle carry_tog;
    private Text carry_name;
    private Text carry_ability;
    private Text carry_mood;

    private CommonOptionBarUI opBarUI;

    private Text txt_title;
    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_4;
    private Text txt_speed1;
    /// <summary>
    /// Clerk being edited. The toggles start from its duties, and the confirm callback writes them
    /// back to it.
    /// </summary>
    private ClerkData clerkDA;

    /// <summary>
    /// SetClerkInfo picks a mood label from the sign of a duty's GetDuty喜好程度 value: positive uses
    /// panelText1, negative panelText2, zero panelText3.
    /// </summary>
    private string panelText1;
    private string panelText2;
    private string panelText3;
    private string panelText4;
    
    public ClerkDutyUI(GameObject _assets) : base(_assets) { }

    /// <summary>
    /// Widgets are found by child name, and Find returns null for a missing name, so a renamed
    /// child fails here. The locals panel and infoCon are reused. The speed and title lookups run
    /// under the outer panel before panel is reassigned to dutyCon, so moving them below that
    /// reassignment would search the wrong subtree.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        PanelTipsCon = GetComponentByChild<RectTransform>("PanelTipsCon");
    
        RectTransform panel = GetComponentByChild<RectTransform>("panel");

        txt_title = panel.Find("txt_title").GetComponent<Text>();

        btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");

        RectTransform infoCon = panel.GetComponentByChild<RectTransform>("infoCon");
        txt_1 = infoCon.Find("skills").Find("txt_1").GetComponent<Text>();
        txt_name = infoCon.GetComponentByChild<Text>("txt_name");

        RectTransform talkUI = infoCon.GetComponentByChild<RectTransform>("TalkUI");
        icon_feedback = talkUI.GetComponentByChild<Image>("icon_feedback");

        npcCon = infoCon.Find("NpcHeadItemUI");

        // Wraps the skills content object. Its OnSelect event drives the tips panel through
        // OnSkillSelectHandle.
        skillUI = new CommonClerkSkillUI(infoCon.Find("skills").Find("content").gameObject);
        txt_noSkill = infoCon.Find("skills").Find("txt_noSkill").GetComponent<Text>();

        txt_speed = panel.Find("speed").Find("txt_ability").GetComponent<Text>();
        txt_speed1 = panel.Find("speed").Find("txt_duty").GetComponent<Text>();

        infoCon = panel.GetComponentByChild<RectTransform>("title");
        txt_2 = infoCon.Find("txt_2").GetComponent<Text>();
        txt_3 = infoCon.Find("txt_3").GetComponent<Text>();
        txt_4 = infoCon.Find("txt_4").GetComponent<Text>();

        panel = panel.GetComponentByChild<RectTransform>("dutyCon");

        // Each of the four duty rows has the same children: tog, txt_duty, txt_ability and
        // txt_mood.
        infoCon = panel.GetComponentByChild<RectTransform>("cash");
        cash_tog = infoCon.GetComponentByChild<Toggle>("tog");
        cash_name = infoCon.GetComponentByChild<Text>("txt_duty");
        cash_ability = infoCon.GetComponentByChild<Text>("txt_ability");
        cash_mood = infoCon.GetComponentByChild<Text>("txt_mood");

        infoCon = panel.GetComponentByChild<RectTransform>("load");
        load_tog = infoCon.GetComponentByChild<Toggle>("tog");
        load_name = infoCon.GetComponentByChild<Text>("txt_duty");
        load_ability = infoCon.GetComponentByChild<Text>("txt_ability");
        load_mood = infoCon.GetComponentByChild<Text>("txt_mood");

        infoCon = panel.GetComponentByChild<RectTransform>("build");
        build_tog = infoCon.GetComponentByChild<Toggle>("tog");
        build_name = infoCon.GetComponentByChild<Text>("txt_duty");
        build_ability = infoCon.GetComponentByChild<Text>("txt_ability");
        build_mood = infoCon.GetComponentByChild<Text>("txt_mood");

        infoCon = panel.GetComponentByChild<RectTransform>("carry");
        carry_tog = infoCon.GetComponentByChild<Toggle>("tog");
        carry_name = infoCon.GetComponentByChild<Text>("txt_duty");
        carry_ability = infoCon.GetComponentByChild<Text>("txt_ability");
        carry_mood = infoCon.GetComponentByChild<Text>("txt_mood");

        // Set after every lookup, so ShowClerkDutyUI reaches an instance whose widget fields are
        // assigned.
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        txt_title.text = configMgr.gameTextDic["4_1"];
        txt_1.text = configMgr.gameTextDic["4_2"];
        txt_2.text = configMgr.gameTextDic["4_3"];
        txt_3.text = configMgr.gameTextDic["4_4"];
        txt_4.text = configMgr.gameTextDic["4_5"];
        txt_noSkill.text = configMgr.gameTextDic["4_6"];
        cash_name.text = configMgr.gameTextDic["c_3"];
        load_name.text = configMgr.gameTextDic["c_4"];
        build_name.text = configMgr.gameTextDic["c_5"];
        carry_name.text = configMgr.gameTextDic["c_6"];
        txt_speed1.text = configMgr.gameTextDic["c_7"];

        // These texts are cached for SetClerkInfo because that method runs after RenderUIText, and
        // it also uses panelText4 for the option-bar tip.
        panelText1 = configMgr.gameTextDic["4_7"];
        panelText2 = configMgr.gameTextDic["4_8"];
        panelText3 = configMgr.gameTextDic["4_9"];
        panelText4 = configMgr.gameTextDic["4_10"];

        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
    }

    /// <summary>
    /// The pooled children are fetched only when their field is null, so a second ShowUI without a
    /// HideUI reuses them. The option bar is made the last sibling so it draws over the panel, and
    /// its back handler closes the popup.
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

        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }
        // AddListener first removes earlier registrations, so repeated ShowUI calls leave one
        // handler per event.
        AddListener();
    }

    /// <summary>
    /// Returns both pooled children and nulls the fields so the next ShowUI fetches fresh ones. It
    /// then clears the skill selection and detaches handlers before firing OnHide.
    /// </summary>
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

        skillUI.SetSelectItem(null);

        RemoveListener();

        // Dispatching before RemoveAllListener lets current subscribers hear this hide. Clearing
        // afterwards means they must subscribe again for the next showing.
        if (onHideDispatcher != null) {
            onHideDispatcher.Dispatcher(null);
            onHideDispatcher.RemoveAllListener();
        }
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);

        build_tog.onValueChanged.AddListener(OnBuildTogChangeHandle);
        carry_tog.onValueChanged.AddListener(OnCarryTogChangeHandle);
        cash_tog.onValueChanged.AddListener(OnCashTogChangeHandle);
        load_tog.onValueChanged.AddListener(OnLoadTogChangeHandle);
        skillUI.OnSelect.AddListener(OnSkillSelectHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
        build_tog.onValueChanged.RemoveListener(OnBuildTogChangeHandle);
        carry_tog.onValueChanged.RemoveListener(OnCarryTogChangeHandle);
        cash_tog.onValueChanged.RemoveListener(OnCashTogChangeHandle);
        load_tog.onValueChanged.RemoveListener(OnLoadTogChangeHandle);
        skillUI.OnSelect.RemoveListener(OnSkillSelectHandle);
    }

    /// <summary>
    /// Each toggle handler greys its row's name and ability text when off and tints them yellow
    /// when on, leaving the mood text as is. It then refreshes the mood preview and the confirm
    /// state. Unity also calls these handlers when SetClerkInfo assigns isOn and the value changes.
    /// </summary>
    private void OnBuildTogChangeHandle(bool boo)
    {
        UITools.PlayBtnClickSFX();
        if (boo == false) { 
            build_name.color = build_ability.color = Color.gray;
        } else {
            build_name.color = build_ability.color = Color.yellow;
        }
        RefreshFeedback();
    }

    private void OnCarryTogChangeHandle(bool boo)
    {
        UITools.PlayBtnClickSFX();
        if (boo == false)
        {
            carry_name.color = carry_ability.color = Color.gray;
        } else {
            carry_name.color = carry_ability.color = Color.yellow;
        }
        RefreshFeedback();
    }

    private void OnCashTogChangeHandle(bool boo)
    {
        UITools.PlayBtnClickSFX();
        if (boo == false)
        {
            cash_name.color = cash_ability.color = Color.gray;
        } else {
            cash_name.color = cash_ability.color = Color.yellow;
        }
        RefreshFeedback();
    }

    private void OnLoadTogChangeHandle(bool boo)
    {
        UITools.PlayBtnClickSFX();
        if (boo == false)
        {
            load_name.color = load_ability.color = Color.gray;
        } else {
            load_name.color = load_ability.color = Color.yellow;
        }
        RefreshFeedback();
    }

    /// <summary>
    /// Nothing is saved at click time. The panel is deactivated, a conversation with the clerk is
    /// opened, and the duty changes are applied only in the conversation's OnHide callback.
    /// </summary>
    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();

        gameObject.SetActive(false);

        ConversationUI.ShowConversationUI(clerkDA, 153);
        // When the conversation closes, this panel is reactivated and each toggle is mirrored onto
        // the clerk with AddDuty or RemoveDuty, so all four duties are written whether or not they
        // changed. RefreshMood and RefreshValue then run, CHANGE_DUTY_CLERK carries the clerk to
        // listeners, and the popup hides itself by name.
        ConversationUI.OnHide.AddListener((EventData e) =>
        {
            gameObject.SetActive(true);

            if (cash_tog.isOn)
            {
                clerkDA.AddDuty(ClerkDutyType.收银);       
            }
            else {
                clerkDA.RemoveDuty(ClerkDutyType.收银);
            }
            
            if (load_tog.isOn)
            {
                clerkDA.AddDuty(ClerkDutyType.补货);
            } else {
                clerkDA.RemoveDuty(ClerkDutyType.补货);
            }

            if (build_tog.isOn)
            {
                clerkDA.AddDuty(ClerkDutyType.建造);
            } else {
                clerkDA.RemoveDuty(ClerkDutyType.建造);
            }

            if (carry_tog.isOn)
            {
                clerkDA.AddDuty(ClerkDutyType.搬运);
            } else {
                clerkDA.RemoveDuty(ClerkDutyType.搬运);
            }

            clerkDA.RefreshMood();
            clerkDA.RefreshValue();

            EventData data = new EventData("CHANGE_DUTY_CLERK");
            data.SetParameter("clerkDA", clerkDA);
            data.Send();
            data.CleanUp();

            UIManager uimgr = BaseSingle<UIManager>.GetInstance();
            uimgr.HideUI(UIName);
        });
    }

    /// <summary>
    /// Closes without writing any duty, so toggle changes are discarded.
    /// </summary>
    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        UIManager uimgr = BaseSingle<UIManager>.GetInstance();
        uimgr.HideUI(UIName);
    }

    /// <summary>
    /// clerkDA is stored first because assigning a toggle's isOn fires its handler when the value
    /// changes, and that handler reads clerkDA through RefreshFeedback.
    /// </summary>
    private void SetClerkInfo(ClerkData _clerkDA)
    {
        this.clerkDA = _clerkDA;

        npcUI.SetData(clerkDA);
        txt_name.text = clerkDA.ColorName;
        txt_speed.text = clerkDA.GetAbility(ClerkAbilityType.speed) + "";
      
        // With no skills, the skill list is hidden and a placeholder text is shown instead.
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

        // Each duty row follows one pattern. The mood label comes from the sign of GetDuty喜好程度,
        // the toggle from HasDuty, the number from GetAbility, and the row colour from the toggle.
        // Example: a clerk holding ClerkDutyType.收银 with a negative value gets the cash toggle on,
        // panelText2 as its mood text, and yellow name and ability.
        int index = clerkDA.GetDuty喜好程度(ClerkDutyType.收银);
        cash_tog.isOn = clerkDA.HasDuty(ClerkDutyType.收银);
        cash_ability.text = clerkDA.GetAbility(ClerkAbilityType.cashier) + "";

        if (index > 0)
        {
            cash_mood.text = panelText1;
        }
        else if (index < 0)
        {
            cash_mood.text = panelText2;
        }
        else
        {
            cash_mood.text = panelText3;
        }

        if (cash_tog.isOn == false)
        {
            cash_name.color = cash_ability.color = Color.gray;
        }
        else {
            cash_name.color = cash_ability.color = Color.yellow;
        }

        index = clerkDA.GetDuty喜好程度(ClerkDutyType.补货);
        load_tog.isOn = clerkDA.HasDuty(ClerkDutyType.补货);
        load_ability.text = clerkDA.GetAbility(ClerkAbilityType.restock) + "";

        if (index > 0)
        {
            load_mood.text = panelText1;
        }
        else if (index < 0)
        {
            load_mood.text = panelText2;
        }
        else
        {
            load_mood.text = panelText3;
        }


        if (load_tog.isOn == false)
        {
            load_name.color = load_ability.color = Color.gray;
        }
        else {
            load_name.color = load_ability.color = Color.yellow;
        }


        index = clerkDA.GetDuty喜好程度(ClerkDutyType.建造);
        build_tog.isOn = clerkDA.HasDuty(ClerkDutyType.建造);
        build_ability.text = clerkDA.GetAbility(ClerkAbilityType.build) + "";

        if (index > 0)
        {
            build_mood.text = panelText1;
        }
        else if (index < 0)
        {
            build_mood.text = panelText2;
        }
        else
        {
            build_mood.text = panelText3;
        }


        if (build_tog.isOn == false)
        {
            build_name.color = build_ability.color = Color.gray;
        }
        else {
            build_name.color = build_ability.color = Color.yellow;
        }

        index = clerkDA.GetDuty喜好程度(ClerkDutyType.搬运);
        carry_tog.isOn = clerkDA.HasDuty(ClerkDutyType.搬运);
        carry_ability.text = clerkDA.GetAbility(ClerkAbilityType.carry) + "";

        if (index > 0)
        {
            carry_mood.text = panelText1;
        }
        else if (index < 0)
        {
            carry_mood.text = panelText2;
        }
        else
        {
            carry_mood.text = panelText3;
        }
        if (carry_tog.isOn == false)
        {
            carry_name.color = carry_ability.color = Color.gray;
        } else {
            carry_name.color = carry_ability.color = Color.yellow;
        }


        // The tip replaces the "[name]" token with the clerk's coloured name.
        opBarUI.SetTip(panelText4.Replace("[name]", clerkDA.ColorName));

        btn_confirm.interactable = false;

        // After loading, every toggle matches the clerk's duties, so this leaves confirm disabled
        // and shows the clerk's current mood icon.
        RefreshFeedback();
    }

    /// <summary>
    /// Tips are shown only when a skill item is selected and carries a cpVO; any other selection
    /// state hides them.
    /// </summary>
    private void OnSkillSelectHandle(EventData e)
    {
        ClerkSkillItemUI item = skillUI.GetSelectItem();
        if (item != null && item.cpVO != null)
        {
            SetPanelTipsActive(true);
            return;
        }
        SetPanelTipsActive(false);
    }

    /// <summary>
    /// The tips panel is a shared singleton. It is moved into PanelTipsCon, with its position
    /// reset, only when it is parented elsewhere. Showing it reads the selected item's cpVO, so
    /// callers pass true only after checking that it exists.
    /// </summary>
    protected void SetPanelTipsActive(bool boo)
    {
        PanelTipsClerkSkillsUI panel = PanelTipsClerkSkillsUI.Instance;
        if (boo)
        {
            panel.ShowUI();
            if (panel.parent != PanelTipsCon)
            {
                panel.SetParent(PanelTipsCon);
                panel.transfrom.anchoredPosition = Vector2.zero;
            }
            panel.SetData(skillUI.GetSelectItem().cpVO);
            return;
        }
        panel.HideUI();
    }

    /// <summary>
    /// Previews mood as the sum of the level mood, the salary mood, GetDutyMood for the current
    /// toggles, and the tired and other moods, plus 20 for a manager, clamped to 0..100. Example:
    /// 30 + 10 + 10 - 15 + 0 + 20 = 55, which selects GetClerkMoodVO(55). The sum is not stored on
    /// the clerk.
    /// </summary>
    private void RefreshFeedback()
    {
        int ld = 0;
        ConfigManager cfgMgr = BaseSingle<ConfigManager>.GetInstance();
        ld += cfgMgr.GetClerkLvInfoVO(clerkDA.lv).mood;
        ld += clerkDA.GetClerkSalaryMoodVO().mood;
        ld += GetDutyMood();
        ld += clerkDA.moodDA.GetTiredMood();
        ld += clerkDA.moodDA.GetOtherMood();
        if (clerkDA.IsMgr)
        {
            ld += 20;
        }

        ld = Mathf.Clamp(ld, 0, 100);
        ClerkMoodVO vo = GetClerkMoodVO(ld);
        // Loads the sprite from Resources under Image/Icon/ using the chosen entry's icon name. A
        // null result from GetClerkMoodVO would make vo.icon throw.
        icon_feedback.sprite = Resources.Load("Image/Icon/" + vo.icon, typeof(Sprite)) as Sprite;

        // Confirm is enabled only when at least one toggle differs from the clerk's stored duty,
        // so switching a duty off and back on disables it again.
        btn_confirm.interactable = false;
        if (build_tog.isOn != clerkDA.HasDuty(ClerkDutyType.建造)
            || carry_tog.isOn != clerkDA.HasDuty(ClerkDutyType.搬运)
            || cash_tog.isOn != clerkDA.HasDuty(ClerkDutyType.收银)
            || load_tog.isOn != clerkDA.HasDuty(ClerkDutyType.补货)
            )
        {
            btn_confirm.interactable = true;
        }
    }

    /// <summary>
    /// Returns the first entry, in clerkMoodDic enumeration order, whose value is -1 or at least
    /// mood; a value of -1 matches any mood. Example with values 30, 60 and -1 in that order: mood
    /// 45 returns the 60 entry and mood 80 the -1 entry. Returns null when nothing matches.
    /// </summary>
    public ClerkMoodVO GetClerkMoodVO(int mood)
    {
        foreach (ClerkMoodVO vo in BaseSingle<ConfigManager>.GetInstance().clerkMoodDic.Values)
        {
            if (vo.value == -1)
            {
                return vo;
            }
            if (mood <= vo.value)
            {
                return vo;
            }
        }
        return null;
    }

    /// <summary>
    /// Counts only duties whose toggle is on: +10 for a positive GetDuty喜好程度, -10 for a negative
    /// one and 0 for zero, so the result lies in -40..40. Example: build on and liked, cash on and
    /// disliked, carry on and neutral, load off gives 0. It reads the toggles rather than the
    /// stored duties, so it previews unsaved choices.
    /// </summary>
    public int GetDutyMood()
    {
        int ld = 0;
        int index = 0;
        if (build_tog.isOn)
        {
            index = clerkDA.GetDuty喜好程度(ClerkDutyType.建造);
            if (index > 0)
            {
                ld += 10;
            }
            else if (index < 0)
            {
                ld -= 10;
            }
        }
        if (carry_tog.isOn)
        {
            index = clerkDA.GetDuty喜好程度(ClerkDutyType.搬运);
            if (index > 0)
            {
                ld += 10;
            }
            else if (index < 0)
            {
                ld -= 10;
            }
        }
        if (cash_tog.isOn)
        {
            index = clerkDA.GetDuty喜好程度(ClerkDutyType.收银);
            if (index > 0)
            {
                ld += 10;
            }
            else if (index < 0)
            {
                ld -= 10;
            }
        }
        if (load_tog.isOn)
        {
            index = clerkDA.GetDuty喜好程度(ClerkDutyType.补货);
            if (index > 0)
            {
                ld += 10;
            }
            else if (index < 0)
            {
                ld -= 10;
            }
        }
        return ld;
    }
}
