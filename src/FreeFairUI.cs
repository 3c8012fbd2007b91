/*
 * Builds a tabbed popup for joining a fair. A static entry point asks FairManager whether joining
 * is allowed, then shows the popup through UIManager, loads or creates the GameFairData held by
 * GameManager, and opens the first tab. Three tab buttons switch between three sub-panels: a
 * summary with the cost and a confirm button, an opponent panel that pages through opponents and
 * their clerks, and a reward panel with four reward rows. Each sub-panel gets the same
 * GameFairData through SetData when its tab is chosen. Confirming dispatches OnConfirm, marks the
 * data as signed, hides the popup and shows a conversation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class FreeFairUI : BaseStreetUI {
    /// <summary>
    /// Assigned at the end of InitUI. ShowFreeFairUI reads it right after asking UIManager to show
    /// the popup, so it is only usable once an instance has been initialised.
    /// </summary>
    private static FreeFairUI Instance;
    /// <summary>
    /// Created lazily by OnConfirm. HideUI drops every listener, so subscribers must register again
    /// each time the popup opens.
    /// </summary>
    private static EventDispatcher<EventData> onConfirmDispatcher;

	public const string UIName = "FreeFairUI";

    private Text txt_title;
	private FreeFairTotalUI totalUI;
	private FreeFairOpponentUI oppUI;
	private FreeFairRewardUI rewardUI;
	
	private Button btn_type1;
	private Button btn_type2;
	private Button btn_type3;

	/// <summary>
	/// -1 means no tab is active. SetPanelType does nothing when asked for the current tab, so
	/// resetting this in InitUI and HideUI makes the next SetPanelType(1) actually redraw.
	/// </summary>
	private int panelType;//次面板类型
	/// <summary>
	/// The fair data shared with whichever sub-panel is active. SetData fills it and HideUI clears
	/// it.
	/// </summary>
	private GameFairData gfDA;

	/// <summary>
	/// 显示赞助UI
	/// </summary>
	public static void ShowFreeFairUI() {
		// When joining is not allowed, the popup is not shown and a conversation is shown instead.
		if(BaseSingle<FairManager>.GetInstance().CanJoinFair()) {
			BaseSingle<UIManager>.GetInstance().ShowUI(UIName,UITools.PopLayer);
			// This runs after ShowUI has attached the button listeners, and it then opens tab 1
			// with fresh data.
			Instance.SetData();
		} else {
			ConversationUI.ShowConversationUI(null,175,null);
		}
	}

    /// <summary>
    /// Lazy creation lets outside code subscribe before the popup has ever been shown.
    /// </summary>
    public static EventDispatcher<EventData> OnConfirm {
        get {
            if (onConfirmDispatcher == null)
                onConfirmDispatcher = new EventDispatcher<EventData>();
            return onConfirmDispatcher;
        }
    }

    public FreeFairUI(GameObject _assets) : base(_assets) { }
    protected override void InitUI() {
		base.InitUI();

		Transform panel = transfrom.Find("panel");
		txt_title = panel.Find("txt_title").GetComponent<Text>();
		totalUI = new FreeFairTotalUI(panel.Find("totalCon").gameObject);
		oppUI = new FreeFairOpponentUI(panel.Find("opponentCon").gameObject);
		rewardUI = new FreeFairRewardUI(panel.Find("rewardCon").gameObject);
		img_arrow = panel.Find("img_arrow") as RectTransform;

		// The local variable is repointed to the button container, and the three tab buttons are
		// looked up under it.
		panel = panel.Find("btnCon");
		btn_type1 = panel.Find("btn_type1").GetComponent<Button>();
		btn_type2 = panel.Find("btn_type2").GetComponent<Button>();
		btn_type3 = panel.Find("btn_type3").GetComponent<Button>();

		panelType = -1;
		Instance = this;
    }
    protected override void RenderUIText() {
		base.RenderUIText();

		txt_title.text = configMgr.gameTextDic["25_1"];
		btn_type1.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_4"];
		btn_type2.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_8"];
		btn_type3.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_9"];
	}

    public override void ShowUI() {
		base.ShowUI();
		// AddListener removes the handlers before adding them, so showing the popup twice does not
		// attach them twice.
		AddListener();
	}

	public override void HideUI() {
		base.HideUI();
		RemoveListener();
		// On close the popup forgets its data, confirm subscribers and active tab. The next
		// ShowFreeFairUI fetches everything again.
		gfDA = null;
		if(onConfirmDispatcher != null) {
			onConfirmDispatcher.RemoveAllListener();
		}
		panelType = -1;
		// All three sub-panels are hidden, which also detaches their own listeners and returns
		// pooled clerk images.
		totalUI.HideUI();
		oppUI.HideUI();
		rewardUI.HideUI();
	}

	protected override void AddListener() {
		RemoveListener();
		// The confirm button lives in the summary panel but is handled here, because confirming
		// closes the whole popup.
		totalUI.btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
		btn_type1.onClick.AddListener(OnBtnType1ClickHandle);
		btn_type2.onClick.AddListener(OnBtnType2ClickHandle);
		btn_type3.onClick.AddListener(OnBtnType3ClickHandle);
	}

	protected override void RemoveListener() {
		totalUI.btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
		btn_type1.onClick.RemoveListener(OnBtnType1ClickHandle);
		btn_type2.onClick.RemoveListener(OnBtnType2ClickHandle);
		btn_type3.onClick.RemoveListener(OnBtnType3ClickHandle);
	}

	/// <summary>
	/// 按钮点击处理
	/// </summary>
	private void OnBtnType1ClickHandle() {
		UITools.PlayBtnClickSFX();
		// Clicking the tab that is already active only plays the sound. SetPanelType has the same
		// guard.
		if(panelType != 1) {
			SetPanelType(1);
		}
	}

	/// <summary>
	/// 按钮点击处理
	/// </summary>
	private void OnBtnType2ClickHandle() {
		UITools.PlayBtnClickSFX();
		if(panelType != 2) {
			SetPanelType(2);
		}
	}

	/// <summary>
	/// 按钮点击处理
	/// </summary>
	private void OnBtnType3ClickHandle() {
		UITools.PlayBtnClickSFX();
		if(panelType != 3) {
			SetPanelType(3);
		}
	}

	/// <summary>
	/// 按钮点击处理
	/// </summary>
	private void OnBtnConfirmClickHandle() {
		UITools.PlayBtnClickSFX();
		// Subscribers run before IsSign is set and before the popup hides. HideUI then removes
		// them all.
		if(onConfirmDispatcher != null) {
			onConfirmDispatcher.Dispatcher(null);
		}
		// The confirm button sits on tab 1, which is only shown after SetData has assigned gfDA.
		gfDA.IsSign = true;
		//隐藏UI
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		ConversationUI.ShowConversationUI(null,174,null);
	}

	/// <summary>
	/// 设置数据
	/// </summary>
	private void SetData() {
		// Reuses the fair data already held by GameManager. If there is none, FairManager is asked
		// to create it, and it is read back from GameManager rather than from the call's result.
		gfDA = BaseSingle<GameManager>.GetInstance().GameFair;
		if(gfDA == null) {
			BaseSingle<FairManager>.GetInstance().CreateFreeFairData();
			gfDA = BaseSingle<GameManager>.GetInstance().GameFair;
		}

		// After InitUI or HideUI, panelType is -1, so this redraws the summary tab.
		SetPanelType(1);
	}

	/// <summary>
	/// 设置当前展用UI
	/// </summary>
	/// <param name="type"></param>
	private void SetPanelType(int type) {
		if(panelType == type) {
			return;
		}
		panelType = type;
		// Each case gives its own button the btnTab-d sprite and the other two the btnTab sprite.
		// It then shows one sub-panel, hides the other two and passes gfDA to the shown one. Any
		// value other than 1 to 3 changes panelType and nothing else.
		switch(panelType) {
			case 1:
				btn_type1.image.sprite = Resources.Load<Sprite>($"Image/Icon/btnTab-d");
				btn_type2.image.sprite = Resources.Load<Sprite>($"Image/Icon/btnTab");
				btn_type3.image.sprite = Resources.Load<Sprite>($"Image/Icon/btnTab");

				totalUI.ShowUI();
				oppUI.HideUI();
				rewardUI.HideUI();

				totalUI.SetData(gfDA);
				break;
			case 2:
				btn_type1.image.sprite = Resources.Load<Sprite>($"Image/Icon/btnTab");
				btn_type2.image.sprite = Resources.Load<Sprite>($"Image/Icon/btnTab-d");
				btn_type3.image.sprite = Resources.Load<Sprite>($"Image/Icon/btnTab");

				totalUI.HideUI();
				oppUI.ShowUI();
				rewardUI.HideUI();
				oppUI.SetData(gfDA);
				break;
			case 3:
				btn_type1.image.sprite = Resources.Load<Sprite>($"Image/Icon/btnTab");
				btn_type2.image.sprite = Resources.Load<Sprite>($"Image/Icon/btnTab");
				btn_type3.image.sprite = Resources.Load<Sprite>($"Image/Icon/btnTab-d");

				totalUI.HideUI();
				oppUI.HideUI();
				rewardUI.ShowUI();
				rewardUI.SetData(gfDA);
				break;
		}
	}
}

/// <summary>
/// Summary tab. It shows the supplier, the fair props and the entry cost, and enables confirm only
/// when the player can pay.
/// </summary>
public class FreeFairTotalUI : BaseCustomUI {
	public Button btn_confirm;
	private Text txt_cost;

	private CommonSupplierInfoConUI supplierUI;
	private CommonFairPropsConUI propsConUI;
	private Text txt_1;
	private Text txt_2;
	private Text txt_3;
	private Text txt_4;
	private Text txt_5;
	private Text txt_6;

	public FreeFairTotalUI(GameObject _assets) : base(_assets) { }
	protected override void InitUI() {
		base.InitUI();
		btn_confirm = transfrom.Find("btn_confirm").GetComponent<Button>();
		txt_cost = transfrom.Find("txt_cost").GetComponent<Text>();

		// The supplier and prop widgets come from GetNewEntity and are parented under placeholder
		// children of this panel.
		supplierUI = CommonSupplierInfoConUI.GetNewEntity();
		supplierUI.SetParent(transfrom.Find("CommonSupplierInfoConUI"));

		propsConUI = CommonFairPropsConUI.GetNewEntity();
		propsConUI.SetParent(transfrom.Find("CommonFairPropsConUI"));

		txt_1 = transfrom.Find("title").Find("txt_1").GetComponent<Text>();
		txt_2 = transfrom.Find("bg").Find("NpcHeadItemUI").Find("txt_2").GetComponent<Text>();
		txt_3 = transfrom.Find("bg").Find("txt_3").GetComponent<Text>();
		txt_4 = transfrom.Find("bg").Find("tipsInfo").Find("txt_4").GetComponent<Text>();
		txt_5 = transfrom.Find("bg").Find("tipsInfo").Find("txt_5").GetComponent<Text>();
		txt_6 = txt_cost.transform.Find("txt_6").GetComponent<Text>();
	}
	protected override void RenderUIText() {
		base.RenderUIText();
		txt_1.text = configMgr.gameTextDic["25_4"];
		txt_2.text = configMgr.gameTextDic["25_5"];
		txt_3.text = configMgr.gameTextDic["25_6"];
		txt_4.text = configMgr.gameTextDic["25_7"];
		txt_5.text = configMgr.gameTextDic["25_8"];
		txt_6.text = configMgr.gameTextDic["25_9"];

		btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_56"];
	}

	public void SetData(GameFairData gfDA) {
		supplierUI.SetData(gfDA.Supplier);
		propsConUI.SetData(gfDA.GetFairProps());
		txt_cost.text = $"{gfDA.Cost}";
		// The cost is checked against the 金钱 store currency. If the check fails, the button is
		// disabled and the cost turns red; otherwise it is enabled and shown in white.
		if(BaseSingle<GameManager>.GetInstance().HasStoreCurrency(StoreCurrencyType.金钱,gfDA.Cost)) {
			btn_confirm.interactable = true;
			txt_cost.color = Color.white;
		} else {
			btn_confirm.interactable = false;
			txt_cost.color = Color.red;
		}
	}
}

/// <summary>
/// Opponent tab. It pages through the fair's opponent ids, fills up to three clerk slots for the
/// current opponent, and shows abilities, duties and skills for the selected slot.
/// </summary>
public class FreeFairOpponentUI : BaseCustomUI {
	private Text txt_oppName;
	private Text txt_clerkName;
	private Dictionary<ClerkAbilityType,Text> abilityDic;
	private Dictionary<ClerkDutyType,Text> dutyDic;
	private Text txt_page;
	private Button btn_nextPage;
	private Button btn_prePage;
	private CommonClerkSkillUI skillUI;
	private Text txt_noSkill;
	private List<FreeFairOpponentClerkItemUI> clerkList;
	private RectTransform PanelTipsCon;
    private Text txt;

    //能力名字
    private Dictionary<ClerkAbilityType,Text> abilityNameDic;

	private GameFairData gfDA;
	private FreeFairOpponentClerkItemUI selectItem;
	private List<int> oppList;
	private int currOppIndex;

	public FreeFairOpponentUI(GameObject _assets) : base(_assets) { }
	protected override void InitUI() {
		base.InitUI();

		txt_clerkName = transfrom.Find("txt_clerkName").GetComponent<Text>();
		txt_oppName = transfrom.Find("txt_oppName").GetComponent<Text>();

		Transform panel = transfrom.Find("info");
		abilityDic = new Dictionary<ClerkAbilityType,Text>();
        abilityNameDic = new Dictionary<ClerkAbilityType,Text>();
        Transform t;
		// An ability only gets entries if a child with the same name exists under "info".
		// RenderClerkData therefore checks ContainsKey, while RenderUIText indexes six abilities
		// directly.
		foreach(ClerkAbilityType v in Enum.GetValues(typeof(ClerkAbilityType))) {
			t = panel.Find(v.ToString());
			if(t != null) {
				abilityDic.Add(v,t.Find("txt_score").GetComponent<Text>());
                abilityNameDic.Add(v,t.Find("txt").GetComponent<Text>());
            }
		}

		panel = transfrom.Find("duty");
		dutyDic = new Dictionary<ClerkDutyType,Text>();
		// The four duty labels are bound to the fixed children txt_duty101 to txt_duty104.
		dutyDic.Add(ClerkDutyType.剁手节_收银,panel.Find("txt_duty101").GetComponent<Text>());
		dutyDic.Add(ClerkDutyType.剁手节_补货,panel.Find("txt_duty102").GetComponent<Text>());
		dutyDic.Add(ClerkDutyType.剁手节_安保,panel.Find("txt_duty103").GetComponent<Text>());
		dutyDic.Add(ClerkDutyType.剁手节_搞事,panel.Find("txt_duty104").GetComponent<Text>());

		txt = transfrom.Find("skills").Find("txt").GetComponent<Text>();
		txt_noSkill = transfrom.Find("skills").Find("txt_noSkill").GetComponent<Text>();
		skillUI = new CommonClerkSkillUI(transfrom.Find("skills").Find("content").gameObject);

		clerkList = new List<FreeFairOpponentClerkItemUI>();
		FreeFairOpponentClerkItemUI item;
		// There are exactly three slots, clerk1 to clerk3. SetCurrIndex fills them by position.
		for(int i = 1;i <= 3;i++) {
			item = new FreeFairOpponentClerkItemUI(transfrom.Find($"clerk{i}").gameObject);
			clerkList.Add(item);
			AddItemListener(item);
		}

		panel = transfrom.Find("CommonPageUI");
		txt_page = panel.Find("txt_page").GetComponent<Text>();
		btn_nextPage = panel.Find("btn_nextPage").GetComponent<Button>();
		btn_prePage = panel.Find("btn_prePage").GetComponent<Button>();

		// The container into which the shared skill tips popup is moved when a skill is selected.
		PanelTipsCon = GetComponentByChild<RectTransform>("PanelTipsCon");
    }
    protected override void RenderUIText() {
		base.RenderUIText();
        txt.text = configMgr.gameTextDic["c_9"];
        txt_noSkill.text = configMgr.gameTextDic["c_8"];
        //申请属性名字
        abilityNameDic[ClerkAbilityType.eloq].text = configMgr.gameTextDic["c_2"];
        abilityNameDic[ClerkAbilityType.cashier].text = configMgr.gameTextDic["c_3"];
        abilityNameDic[ClerkAbilityType.speed].text = configMgr.gameTextDic["c_7"];
        abilityNameDic[ClerkAbilityType.restock].text = configMgr.gameTextDic["c_4"];
        abilityNameDic[ClerkAbilityType.carry].text = configMgr.gameTextDic["c_10"];
        abilityNameDic[ClerkAbilityType.build].text = configMgr.gameTextDic["c_5"];
    }

    public override void ShowUI() {
		base.ShowUI();
		AddListener();
	}

	public override void HideUI() {
		base.HideUI();
		RemoveListener();
		foreach(FreeFairOpponentClerkItemUI item in clerkList) {
			item.HideUI();
		}
		// Clearing the selection lets the next selection pass the equality guard in SetSelectItem
		// and redraw the details.
		SetSelectItem(null);
		skillUI.SetSelectItem(null);
	}

	protected override void AddListener() {
		RemoveListener();
		btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
		btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);

		skillUI.OnSelect.AddListener(OnSkillSelectHandle);
	}

	protected override void RemoveListener() {
		btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
		btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);

		skillUI.OnSelect.RemoveListener(OnSkillSelectHandle);
	}

	/// <summary>
	/// 下一页
	/// </summary>
	private void OnBtnNextPageClickHandle() {
		if(currOppIndex < clerkList.Count -1) {
			SetCurrIndex(++currOppIndex);
		}
	}

	/// <summary>
	/// 上一页
	/// </summary>
	private void OnBtnPrePageClickHandle() {
		// Paging stops at the first opponent. SetCurrIndex also makes the previous button
		// non-interactable there.
		if(currOppIndex > 0) {
			SetCurrIndex(--currOppIndex);
		}
	}

	/// <summary>
	/// 设置数据
	/// </summary>
	/// <param name="_gfDA"></param>
	public void SetData(GameFairData _gfDA) {
		gfDA=_gfDA;
		oppList = gfDA.GetOppList();
		// Paging restarts at the first opponent whenever new data is set.
		SetCurrIndex(0);
	}

	private void SetCurrIndex(int index) {
		currOppIndex = index;
		// The index is a position in oppList. The value stored there is the opponent id used for
		// both the config lookup and the clerk list.
		int oppId = oppList[currOppIndex];
		OpponentVO opVO = BaseSingle<ConfigManager>.GetInstance().GetOpponentVO(oppId);

		txt_oppName.text = opVO.name;

		// This local variable shadows the field; this.clerkList means the three slots. Slots past
		// the opponent's clerk count are hidden. For example, 2 clerks fill slots 0 and 1 and hide
		// slot 2.
		List<FairClerkVO> clerkList = gfDA.GetOpponentClerk(oppId);
		for(int i = 0;i < clerkList.Count;i++) {
			FreeFairOpponentClerkItemUI item = this.clerkList[i];
			item.ShowUI();
			item.SetData(clerkList[i]);
		}
		for(int i = clerkList.Count;i < this.clerkList.Count;i++) {
			this.clerkList[i].HideUI();
		}

		// Clearing first forces SetSelectItem(slot 0) past its guard, so the details redraw for
		// the new opponent even if slot 0 was already selected.
		SetSelectItem(null);
		SetSelectItem(this.clerkList[0]);

		//是否显示翻页按钮
		if(oppList.Count > 1) {
			btn_prePage.gameObject.SetActive(true);
			btn_nextPage.gameObject.SetActive(true);
			btn_prePage.interactable = true;
			btn_nextPage.interactable = true;
			if(currOppIndex <= 0) {
				btn_prePage.interactable = false;
			}
			if(currOppIndex >= oppList.Count-1) {
				btn_nextPage.interactable = false;
			}
		} else {
			btn_prePage.gameObject.SetActive(false);
			btn_nextPage.gameObject.SetActive(false);
		}

		txt_page.text = $"{currOppIndex+1}/{oppList.Count}";
	}

	/// <summary>
	/// 设置选择项
	/// </summary>
	/// <param name="item"></param>
	private void SetSelectItem(FreeFairOpponentClerkItemUI item) {
		// Selecting the current item again returns early. Passing null deselects without clearing
		// the detail texts.
		if(selectItem == item) {
			return;
		}
		if(selectItem != null) {
			selectItem.SetSelect(false);
		}
		selectItem = item;
		if(selectItem != null) {
			selectItem.SetSelect(true);
			RenderClerkData(selectItem.fcVO);
		}
	}

	/// <summary>
	/// 渲染指定职员的数据
	/// </summary>
	/// <param name="fcVO"></param>
	private void RenderClerkData(FairClerkVO fcVO) {
		// The clerk name is shown in green through a rich-text colour tag.
		txt_clerkName.text = $"<color=#00ff00>{fcVO.name}</color>";
		// With no skills, the skill list is hidden and the no-skill label is shown in its place.
		if(fcVO.skills.Count > 0) {
			skillUI.ShowUI();
			skillUI.SetData(fcVO.skills);
			txt_noSkill.gameObject.SetActive(false);
		} else {
			txt_noSkill.gameObject.SetActive(true);
			skillUI.HideUI();
		}

		int lv;
		// Each ability that has a label shows the level from fcVO.ability, wrapped in its rank
		// colour by ClerkFormulaUtility.
		foreach(ClerkAbilityType v in Enum.GetValues(typeof(ClerkAbilityType))) {
			if(abilityDic.ContainsKey(v)) {
				lv = fcVO.ability[v];
				abilityDic[v].text = ClerkFormulaUtility.AddClerkScoreRankColor(lv,$"{lv}");
			}
		}
		// Each of the four duties uses the same label text, coloured #ffcc00 when the clerk has
		// that duty and #aaaaaa when it does not.
		if(fcVO.dutyList.Contains(ClerkDutyType.剁手节_收银)) {
			dutyDic[ClerkDutyType.剁手节_收银].text = $"<color=#ffcc00>{configMgr.gameTextDic["c_3"]}</color>";
		} else {
			dutyDic[ClerkDutyType.剁手节_收银].text = $"<color=#aaaaaa>{configMgr.gameTextDic["c_3"]}</color>";
		}
		if(fcVO.dutyList.Contains(ClerkDutyType.剁手节_补货)) {
			dutyDic[ClerkDutyType.剁手节_补货].text = $"<color=#ffcc00>{configMgr.gameTextDic["c_4"]}</color>";
		} else {
			dutyDic[ClerkDutyType.剁手节_补货].text = $"<color=#aaaaaa>{configMgr.gameTextDic["c_4"]}</color>";
		}
		if(fcVO.dutyList.Contains(ClerkDutyType.剁手节_安保)) {
			dutyDic[ClerkDutyType.剁手节_安保].text = $"<color=#ffcc00>{configMgr.gameTextDic["c_21"]}</color>";
		} else {
			dutyDic[ClerkDutyType.剁手节_安保].text = $"<color=#aaaaaa>{configMgr.gameTextDic["c_21"]}</color>";
		}
		if(fcVO.dutyList.Contains(ClerkDutyType.剁手节_搞事)) {
			dutyDic[ClerkDutyType.剁手节_搞事].text = $"<color=#ffcc00>{configMgr.gameTextDic["c_22"]}</color>";
		} else {
			dutyDic[ClerkDutyType.剁手节_搞事].text = $"<color=#aaaaaa>{configMgr.gameTextDic["c_22"]}</color>";
		}
	}

	private void AddItemListener(FreeFairOpponentClerkItemUI item) {
		// The lambda captures its slot. Clicks on a slot whose fcVO was cleared by HideUI are
		// ignored.
		item.btn.onClick.AddListener(() => {
			if(item.fcVO != null) {
				SetSelectItem(item);
			}
		});
	}

	/// <summary>
	/// 处理技能选择
	/// </summary>
	/// <param name="e"></param>
	private void OnSkillSelectHandle(EventData e) {
		// The tips popup follows the skill list's current selection. It is shown for an item that
		// has a cpVO and hidden otherwise.
		ClerkSkillItemUI item = skillUI.GetSelectItem();
		if(item != null && item.cpVO != null) {
			SetPanelTipsActive(true);
		} else {
			SetPanelTipsActive(false);
		}
	}

	/// <summary>
	/// 设置弹出框显示状态
	/// </summary>
	/// <param name="boo"></param>
	protected void SetPanelTipsActive(bool boo) {
		// The popup instance is shared. It is moved into this panel's PanelTipsCon and centred
		// only when it is parented elsewhere.
		PanelTipsClerkSkillsUI panelTipUI = PanelTipsClerkSkillsUI.Instance;
		if(boo) {
			panelTipUI.ShowUI();
			if(panelTipUI.parent != PanelTipsCon) {
				panelTipUI.SetParent(PanelTipsCon);
				panelTipUI.transfrom.anchoredPosition = Vector2.zero;
			}
			panelTipUI.SetData(skillUI.GetSelectItem().cpVO);
		} else {
			panelTipUI.HideUI();
		}
	}
}

/// <summary>
/// One clerk slot. Its ClerkImageUI is taken from a pool in ShowUI and returned in HideUI, so
/// SetData must follow ShowUI, as SetCurrIndex does.
/// </summary>
public class FreeFairOpponentClerkItemUI : BaseUI {
	private Transform clerkCon;
	private ClerkImageUI clerkUI;
	private GameObject select;

	public Button btn;
	public FairClerkVO fcVO;
	public FreeFairOpponentClerkItemUI(GameObject _assets) : base(_assets) { }
    protected override void InitUI() {
		base.InitUI();
		clerkCon = transfrom.Find("ClerkImageUI");
		select = transfrom.Find("CommonSelect").gameObject;
		select.SetActive(false);

		btn = gameObject.GetComponent<Button>();
	}

    public override void ShowUI() {
		// Only creates an image when none is held, so repeated ShowUI calls reuse the same one.
		// base.ShowUI is not called.
		if(clerkUI == null) {
			clerkUI = ClerkImageUI.GetNewEntity();
			clerkUI.SetParent(clerkCon);
			clerkUI.transfrom.anchoredPosition = Vector2.zero;
			clerkUI.transfrom.localScale = Vector3.one;
		}
	}

    public override void HideUI() {
		if(clerkUI != null) {
			// Returns the image through UITools and clears fcVO, so the slot's click handler
			// ignores the slot until SetData runs again.
			UITools.RecoveryUIEntity(clerkUI);
			clerkUI = null;
		}
		fcVO = null;
	}

	/// <summary>
	/// 设置数据
	/// </summary>
	/// <param name="_fcVO"></param>
	public void SetData(FairClerkVO _fcVO) {
		fcVO = _fcVO;
		clerkUI.SetData(fcVO);
		// The clerk image is shown with its animation stopped.
		clerkUI.StopAnima();
	}

	/// <summary>
	/// 设置选择状态
	/// </summary>
	/// <param name="boo"></param>
	public void SetSelect(bool boo) {
		select.SetActive(boo);
	}
}

/// <summary>
/// Reward tab with four rows, rewardItem1 to rewardItem4. Row i shows gfDA.GetFairReward(i).
/// </summary>
public class FreeFairRewardUI : BaseCustomUI {
	private Text txt_1;
	private Text txt_2;
	private List<FreeFairRewardItemUI> itemList;

	public FreeFairRewardUI(GameObject _assets) : base(_assets) { }
	protected override void InitUI() {
		base.InitUI();

		itemList = new List<FreeFairRewardItemUI>();
		for(int i = 1;i <= 4;i++) {
			itemList.Add(new FreeFairRewardItemUI(transfrom.Find($"rewardItem{i}").gameObject));
		}

		txt_1 = transfrom.Find("title").Find("txt_1").GetComponent<Text>();
		// This label is a child of the fourth reward row, not of the panel title.
		txt_2 = transfrom.Find("rewardItem4").Find("txt_2").GetComponent<Text>();
	}
	protected override void RenderUIText() {
		base.RenderUIText();
		txt_1.text = configMgr.gameTextDic["25_2"];
		txt_2.text = configMgr.gameTextDic["25_3"];
	}

	public void SetData(GameFairData gfDA) {
		for(int i = 1;i <= 4;i++) {
			itemList[i-1].SetData(gfDA.GetFairReward(i));
		}
	}
}

/// <summary>
/// One reward row with three name labels, item1 to item3.
/// </summary>
public class FreeFairRewardItemUI : BaseCustomUI {
	private List<Text> txtList;

	public FreeFairRewardItemUI(GameObject _assets) : base(_assets) { }
	protected override void InitUI() {
		base.InitUI();

		txtList = new List<Text>();
		for(int i = 1;i <= 3;i++) {
			txtList.Add(transfrom.Find($"item{i}").Find("txt_name").GetComponent<Text>());
		}
	}

	/// <summary>
	/// Keys are numeric strings parsed into FairRewardType. Values are either an id for a config
	/// lookup or an amount. Entries fill labels in the dictionary's key order, and at most three
	/// are shown.
	/// </summary>
	public void SetData(Dictionary<string,int> data) {
		int index=0;
		Text txt;
		foreach(string k in data.Keys) {
			if(index >= txtList.Count) {
				break;
			}
			txt = txtList[index];
			// int.Parse throws on a key that is not an integer. A parsed type not listed in the
			// switch leaves its label unchanged but still uses up a slot.
			switch((FairRewardType)int.Parse(k)) {
				case FairRewardType.设施:
					// Each template has a "[text]" placeholder, replaced here by the looked-up
					// name. For 金钱 with value 300, the 11_7 template gets "300".
					txt.text = configMgr.gameTextDic["11_4"].Replace("[text]",configMgr.GetCaseVO(data[k]).ColorName);
					break;
				case FairRewardType.主题:
					txt.text = configMgr.gameTextDic["11_5"].Replace("[text]",configMgr.GetFloorThemeVO(data[k]).name);
					break;
				case FairRewardType.财务卡:
					txt.text =configMgr.gameTextDic["11_6"].Replace("[text]",configMgr.GetFinanceCardVO(data[k]).name);
					break;
				case FairRewardType.金钱:
					txt.text =configMgr.gameTextDic["11_7"].Replace("[text]",$"{data[k]}");
					break;
				case FairRewardType.铜币:
					txt.text =configMgr.gameTextDic["11_8"].Replace("[text]",$"{data[k]}");
					break;
				case FairRewardType.图纸:
					txt.text =configMgr.gameTextDic["11_9"].Replace("[text]",configMgr.GetCaseBlueprintVO(data[k]).ColorName);
					break;
				case FairRewardType.教材:
					txt.text = configMgr.gameTextDic["11_10"].Replace("[text]",configMgr.GetTextbookVO(data[k]).ColorName);
					break;
			}
			index++;
		}
		// Labels past the entry count are emptied. For example, 2 entries clear only the third
		// label.
		for(int i = data.Count;i < txtList.Count;i++) {
			txtList[i].text = "";
		}
	}
}
