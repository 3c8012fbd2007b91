/*
 * Edits which of four fair duties (cash, restock, security and the 搞事 duty) one clerk holds.
 * ShowFairDutyUI opens the popup and hands the clerk to SetClerkInfo. SetClerkInfo copies the
 * clerk's current duties into the four toggles and shows the clerk's head, name, skills and
 * ability values. Each toggle change recolours its row and calls CheckBtnConfirmState, which
 * enables confirm only when the toggles differ from the clerk's saved duties. Confirm writes every
 * toggle back to the clerk, sends FAIR_CHANGE_DUTY_CLERK and hides the popup. The head and option
 * bar entities are created in ShowUI and recycled in HideUI. Skill selection opens a shared skill
 * tips panel inside PanelTipsCon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FairDutyUI : BaseCustomUI
{
	//本脚本属性	
	private static FairDutyUI Instance;
	private static EventDispatcher<EventData> onHideDispatcher;
	public const string UIName = "FairDutyUI";

    /// <summary>
    /// Holds the shared skill tips panel while a skill is selected.
    /// </summary>
    private RectTransform PanelTipsCon;

	private Button btn_confirm;

    private Transform npcCon;
    /// <summary>
    /// Exists only between ShowUI and HideUI. SetClerkInfo reads it, so it must not run while the
    /// popup is hidden.
    /// </summary>
    private NpcHeadItemUI npcUI;
    private Text txt_name;
	private CommonClerkSkillUI skillUI;
    private Text txt_noSkill;
    private Text speed_name;
    private Text speed_ability;

    private Toggle cash_tog;
    private Text cash_name;
    private Text cash_ability;

    private Toggle load_tog;
    private Text load_name;
    private Text load_ability;

    private Toggle security_tog;
    private Text security_name;
    private Text security_ability;

    private Toggle destroy_tog;
    private Text destroy_name;
    private Text destroy_ability;

    private Text txt_title;
    private Text txt_1;
    private Text txt_2;
    private Text txt_3;

    /// <summary>
    /// Has the same lifetime as npcUI. It provides the back button and the tip line.
    /// </summary>
    private CommonOptionBarUI opBarUI;

    //保留
    private ClerkData clerkDA;
	//本脚本方法
    public static void ShowFairDutyUI(ClerkData data)
    {
        // The static Instance is set in InitUI, and npcUI and opBarUI are created in ShowUI.
        // SetClerkInfo dereferences all three, so the UIManager show has to have run those before
        // the next line.
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetClerkInfo(data);
    }
	//end

	//公共访问器
	public static EventDispatcher<EventData> OnHide
	{
		get
		{
			// The dispatcher is created on first read. HideUI clears its listeners after each
			// notification, so a subscriber must register again for every showing.
			if (FairDutyUI.onHideDispatcher == null)
			{
				FairDutyUI.onHideDispatcher = new EventDispatcher<EventData>();
			}

			return FairDutyUI.onHideDispatcher;
		}
	}
	//end

	//构造函数
	public FairDutyUI(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI ()
	{
		base.InitUI ();

        PanelTipsCon = GetComponentByChild<RectTransform>("PanelTipsCon");

        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        RectTransform tran;

        txt_title = panel.Find("txt_title").GetComponent<Text>();
        // txt_2 and txt_3 sit under panel/title, while txt_1 sits under infoCon/skills.
        txt_2 = panel.Find("title").Find("txt_2").GetComponent<Text>();
        txt_3 = panel.Find("title").Find("txt_3").GetComponent<Text>();

		btn_confirm = UIUtility.GetComponentByChild<Button> (panel, "btn_confirm");

        tran = UIUtility.GetComponentByChild<RectTransform>(panel, "infoCon");

        txt_name = UIUtility.GetComponentByChild<Text>(tran, "txt_name");
        npcCon = tran.Find("NpcHeadItemUI");

        txt_1 = tran.Find("skills").Find("txt_1").GetComponent<Text>();
        skillUI = new CommonClerkSkillUI (tran.Find("skills").Find("content").gameObject);
        txt_noSkill = tran.Find("skills").Find("txt_noSkill").GetComponent<Text>();

        // The speed row has no toggle. It only shows the clerk's speed ability.
        speed_name = panel.Find("speed").Find("txt_duty").GetComponent<Text>();
        speed_ability = panel.Find("speed").Find("txt_ability").GetComponent<Text>();

        
        tran = UIUtility.GetComponentByChild<RectTransform>(panel, "dutyCon");

        // The four duty rows share one layout: a "tog" Toggle, a "txt_duty" label and a
        // "txt_ability" value.
        RectTransform toggleTran = UIUtility.GetComponentByChild<RectTransform>(tran, "cash");
        cash_tog = UIUtility.GetComponentByChild<Toggle>(toggleTran, "tog");
        cash_name = UIUtility.GetComponentByChild<Text>(toggleTran, "txt_duty");
        cash_ability = UIUtility.GetComponentByChild<Text>(toggleTran, "txt_ability");

        toggleTran = UIUtility.GetComponentByChild<RectTransform>(tran, "load");
        load_tog = UIUtility.GetComponentByChild<Toggle>(toggleTran, "tog");
        load_name = UIUtility.GetComponentByChild<Text>(toggleTran, "txt_duty");
        load_ability = UIUtility.GetComponentByChild<Text>(toggleTran, "txt_ability");

        toggleTran = UIUtility.GetComponentByChild<RectTransform>(tran, "security");
        security_tog = UIUtility.GetComponentByChild<Toggle>(toggleTran, "tog");
        security_name = UIUtility.GetComponentByChild<Text>(toggleTran, "txt_duty");
        security_ability = UIUtility.GetComponentByChild<Text>(toggleTran, "txt_ability");

        toggleTran = UIUtility.GetComponentByChild<RectTransform>(tran, "destroy");
        destroy_tog = UIUtility.GetComponentByChild<Toggle>(toggleTran, "tog");
        destroy_name = UIUtility.GetComponentByChild<Text>(toggleTran, "txt_duty");
        destroy_ability = UIUtility.GetComponentByChild<Text>(toggleTran, "txt_ability");

        Instance = this;
	}

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["11_16"];
        txt_1.text = configMgr.gameTextDic["c_9"];
        txt_noSkill.text = configMgr.gameTextDic["c_8"];
        txt_2.text = configMgr.gameTextDic["11_17"];
        txt_3.text = configMgr.gameTextDic["11_18"];

        speed_name.text = configMgr.gameTextDic["c_7"];
        cash_name.text = configMgr.gameTextDic["c_3"];
        load_name.text = configMgr.gameTextDic["c_4"];
        security_name.text = configMgr.gameTextDic["c_21"];
        destroy_name.text = configMgr.gameTextDic["c_22"];
    }

	public override void ShowUI ()
	{
		base.ShowUI ();
        // The head and option bar are created only if HideUI has not recycled them since. This
        // keeps one of each while shown and gives fresh entities after each hide.
        if (null == npcUI)
        {
            npcUI = NpcHeadItemUI.GetNewEntity();
            npcUI.SetParent(npcCon);
            npcUI.transfrom.localScale = Vector3.one;
            npcUI.transfrom.anchoredPosition = Vector3.zero;
        }

        if(null == opBarUI)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            // The bar is made the last sibling so it draws above the panel content.
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }

        // Listeners are attached before SetClerkInfo runs. Setting a toggle's isOn there to a
        // different value therefore fires its change handler.
        AddListener();
	}

	public override void HideUI ()
	{
		base.HideUI ();
        if (null != npcUI)
        {
            // The entities go back to the shared pool, and the fields are nulled so the next
            // ShowUI creates new ones.
            UITools.RecoveryUIEntity(npcUI);
            npcUI = null;
        }

        if (null != opBarUI)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        // Clearing the skill selection keeps an old selection from carrying over to the next
        // clerk.
        skillUI.SetSelectItem(null);
        RemoveListener ();
        if (null != onHideDispatcher)
        {
            onHideDispatcher.Dispatcher(null);
            // Listeners are dropped after notifying them, so each subscription fires for one hide
            // only.
            onHideDispatcher.RemoveAllListener();
        }
	}

	//添加监听
	protected override void AddListener()
	{
		// Removing first keeps repeated ShowUI calls from stacking duplicate handlers on the
		// button, the toggles and the skill list.
		RemoveListener ();

		btn_confirm.onClick.AddListener (OnBtnConfirmClickHandle);

        security_tog.onValueChanged.AddListener(OnSecurityTogChangeHandle);
        destroy_tog.onValueChanged.AddListener(OnDestroyTogChangeHandle);
        cash_tog.onValueChanged.AddListener(OnCashTogChangeHandle);
        load_tog.onValueChanged.AddListener(OnLoadTogChangeHandle);

        skillUI.OnSelect.AddListener(OnSkillSelectHandle);
	}

	//移除监听
	protected override void RemoveListener()
	{
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);

        security_tog.onValueChanged.RemoveListener(OnSecurityTogChangeHandle);
        destroy_tog.onValueChanged.RemoveListener(OnDestroyTogChangeHandle);
        cash_tog.onValueChanged.RemoveListener(OnCashTogChangeHandle);
        load_tog.onValueChanged.RemoveListener(OnLoadTogChangeHandle);

        skillUI.OnSelect.RemoveListener(OnSkillSelectHandle);
	}

    void OnSecurityTogChangeHandle(bool boo)
    {
        UITools.PlayBtnClickSFX();

        // An off row is grey and an on row is yellow. SetClerkInfo uses the same colours.
        if (!boo)
        {
            security_name.color = security_ability.color = Color.gray;
        }
        else
        {
            security_name.color = security_ability.color = Color.yellow;
        }

        CheckBtnConfirmState();
    }

    void OnDestroyTogChangeHandle(bool boo)
    {
        UITools.PlayBtnClickSFX();

        if (!boo)
        {
            destroy_name.color = destroy_ability.color = Color.gray;
        }
        else
        {
            destroy_name.color = destroy_ability.color = Color.yellow;
        }

        CheckBtnConfirmState();
    }

    void OnCashTogChangeHandle(bool boo)
    {
        UITools.PlayBtnClickSFX();

        if (!boo)
        {
            cash_name.color = cash_ability.color = Color.gray;
        }
        else
        {
            cash_name.color = cash_ability.color = Color.yellow;
        }
        CheckBtnConfirmState();
    }

    void OnLoadTogChangeHandle(bool boo)
    {
        UITools.PlayBtnClickSFX();

        if (!boo)
        {
            load_name.color = load_ability.color = Color.gray;
        }
        else
        {
            load_name.color = load_ability.color = Color.yellow;
        }
        CheckBtnConfirmState();
    }

	/// <summary>
	/// Each toggle is applied to the clerk separately. A duty that is on is added, and one that is
	/// off is removed, whether or not it changed.
	/// </summary>
	void OnBtnConfirmClickHandle()
	{
		UITools.PlayBtnClickSFX ();

        if (cash_tog.isOn)
        {
            clerkDA.AddDuty(ClerkDutyType.剁手节_收银);
        }
        else
        {
            clerkDA.RemoveDuty(ClerkDutyType.剁手节_收银);
        }

        if (load_tog.isOn)
        {
            clerkDA.AddDuty(ClerkDutyType.剁手节_补货);
        }
        else
        {
            clerkDA.RemoveDuty(ClerkDutyType.剁手节_补货);
        }

        if (security_tog.isOn)
        {
            clerkDA.AddDuty(ClerkDutyType.剁手节_安保);
        }
        else
        {
            clerkDA.RemoveDuty(ClerkDutyType.剁手节_安保);
        }

        if (destroy_tog.isOn)
        {
            clerkDA.AddDuty(ClerkDutyType.剁手节_搞事);
        }
        else
        {
            clerkDA.RemoveDuty(ClerkDutyType.剁手节_搞事);
        }

        // Other code learns of the change through this event, which carries the updated clerk as
        // "clerkDA".
        EventData eData = new EventData("FAIR_CHANGE_DUTY_CLERK");
        eData.SetParameter("clerkDA", clerkDA);
        eData.Send();
        eData.CleanUp();

        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
	}

	void OnBtnBackClickHandle()
	{
		UITools.PlayBtnClickSFX ();
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
	}

	void SetClerkInfo(ClerkData _clerkDA)
	{
		// clerkDA has to be set before any toggle's isOn changes below. The toggle handlers call
		// CheckBtnConfirmState, which reads clerkDA.
		clerkDA = _clerkDA;

		//设置店员
        npcUI.SetData(clerkDA);

        txt_name.text = clerkDA.ColorName;

        speed_ability.text = clerkDA.GetAbility(ClerkAbilityType.speed) + "";

		// A clerk with no skills gets the "no skill" text in place of the skill list.
		if (clerkDA.skills.Count > 0)
		{
			skillUI.ShowUI ();
			skillUI.SetData (clerkDA);
			txt_noSkill.gameObject.SetActive (false);
		}
		else
		{
			skillUI.HideUI ();
			txt_noSkill.gameObject.SetActive (true);
		}

        // The toggle starts from the clerk's saved duty, so the confirm button starts disabled.
        cash_tog.isOn = clerkDA.HasDuty(ClerkDutyType.剁手节_收银);
        cash_ability.text = clerkDA.GetAbility(ClerkAbilityType.cashier) + "";
        if (!cash_tog.isOn)
        {
            cash_name.color = cash_ability.color = Color.gray;
        }
        else
        {
            cash_name.color = cash_ability.color = Color.yellow;
        }

        load_tog.isOn = clerkDA.HasDuty(ClerkDutyType.剁手节_补货);
        load_ability.text = clerkDA.GetAbility(ClerkAbilityType.restock) + "";
        if (!load_tog.isOn)
        {
            load_name.color = load_ability.color = Color.gray;
        }
        else
        {
            load_name.color = load_ability.color = Color.yellow;
        }

        security_tog.isOn = clerkDA.HasDuty(ClerkDutyType.剁手节_安保);
        security_ability.text = clerkDA.GetAbility(ClerkAbilityType.carry) + "";
        if (!security_tog.isOn)
        {
            security_name.color = security_ability.color = Color.gray;
        }
        else
        {
            security_name.color = security_ability.color = Color.yellow;
        }


        destroy_tog.isOn = clerkDA.HasDuty(ClerkDutyType.剁手节_搞事);
        destroy_ability.text = clerkDA.GetAbility(ClerkAbilityType.carry) + "";
        if (!destroy_tog.isOn)
        {
            destroy_name.color = destroy_ability.color = Color.gray;
        }
        else
        {
            destroy_name.color = destroy_ability.color = Color.yellow;
        }

        // The tip text comes from the "11_18" entry, with its "[name]" placeholder replaced by the
        // clerk's coloured name.
        opBarUI.SetTip (configMgr.gameTextDic ["11_18"].Replace ("[name]", clerkDA.ColorName));
        // The colours are already set above. This call syncs the button in case no toggle value
        // changed, since unchanged toggles fire no handler.
        CheckBtnConfirmState();
	}

    /// <summary>
    /// Confirm is enabled only when at least one toggle differs from the clerk's saved duties. For
    /// a clerk with only the cash duty, turning restock on enables confirm, and turning it off
    /// again disables it.
    /// </summary>
    void CheckBtnConfirmState()
    {
        btn_confirm.interactable = false;

        if (security_tog.isOn != clerkDA.HasDuty(ClerkDutyType.剁手节_安保)
            || destroy_tog.isOn != clerkDA.HasDuty(ClerkDutyType.剁手节_搞事)
            || cash_tog.isOn != clerkDA.HasDuty(ClerkDutyType.剁手节_收银)
            || load_tog.isOn != clerkDA.HasDuty(ClerkDutyType.剁手节_补货)
            )
        {
            btn_confirm.interactable = true;
        }
    }

    void OnSkillSelectHandle(EventData e)
    {
        ClerkSkillItemUI selectUI = skillUI.GetSelectItem();
        // Tips are shown only when a skill item is selected and has data to show. Deselecting, or
        // selecting an item without data, hides them.
        if (null != selectUI && null != selectUI.cpVO)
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
        // The tips panel is one shared instance, so it is re-parented into this popup's container
        // when it is found elsewhere.
        PanelTipsClerkSkillsUI panelTips = PanelTipsClerkSkillsUI.Instance;
        if (boo)
        {
            panelTips.ShowUI();

            if (panelTips.parent != PanelTipsCon)
            {
                panelTips.SetParent(PanelTipsCon);
                // The position is reset only on re-parenting. While it stays in PanelTipsCon, its
                // position is left as it is.
                panelTips.transfrom.anchoredPosition = Vector2.zero;
            }

            // The panel is fed the selected item's data. This is reached only after
            // OnSkillSelectHandle has checked that a selection with data exists.
            panelTips.SetData(skillUI.GetSelectItem().cpVO);
        }
        else
        {
            panelTips.HideUI();
        }
    }
}
