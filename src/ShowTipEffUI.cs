/*
 * Presents one newly obtained item on the black-screen layer: a prop, case, clerk, visitor or
 * product-like item. Each static ShowNewX opens the panel through UIManager and then calls the
 * matching SetData overload on the Instance captured in InitUI. Each overload fills one icon and
 * one info subpanel, sets the title from game text, and hides the other kinds so only one is
 * visible. Clerks and visitors use an NPC head made on demand and returned through
 * UITools.RecoveryUIEntity when another kind is shown or the panel hides. The continue button
 * appears only after 1.5 real-time seconds. ShowTipEffectPropsInfoUI renders a prop's stats in the
 * info area.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowTipEffUI : BaseCustomUI
{
	private static ShowTipEffUI Instance;

	private static EventDispatcher<EventData> onConfirmDispatcher;

	public const string UIName = "ShowTipEffUI";

	Text txt_title;
	Text txt_name;
	Button btn;
	Text txt_next;
	ShowTipEffectPropsInfoUI propsInfoUI;
	PropsItemUI propUI;
	ShowTipEffectCaseInfoUI caseInfoUI;
	CaseItemUI caseUI;
	ShowTipEffectClerkInfoUI clerkInfoUI;
	ShowTipEffectVisitorInfoUI visitorInfoUI;
	Transform npcCon;
	NpcHeadItemUI npcUI;
	ShowTipEffectProductInfoUI productInfoUI;
	ProductItemUI productUI;

	public static void ShowNewProps(StorePropsInfoData spiDA)
	{
		// A prop with a supplier above 0 is first introduced by a conversation with that supplier,
		// and the panel opens only when the talk completes; a supplier of 0 or below shows the
		// panel at once.
		if (spiDA.Supplier > 0)
		{
			ConversationUI.ShowConversationUI(BaseSingle<ConfigManager>.GetInstance().GetSupplierVO(spiDA.Supplier), 105, null);
			ConversationUI.OnTalkComplete.AddListener((EventData eda2) =>
			{
				// Clearing every OnTalkComplete listener, this one included, makes this callback
				// run once, and it also drops any other listeners registered there.
				ConversationUI.OnTalkComplete.RemoveAllListener();
				BaseSingle<UIManager>.GetInstance().ShowUI(ShowTipEffUI.UIName, UITools.BlackScreenLayer);
				Instance.SetData(spiDA.pVO);
			});
		}
		else
		{
			BaseSingle<UIManager>.GetInstance().ShowUI(ShowTipEffUI.UIName, UITools.BlackScreenLayer);
			Instance.SetData(spiDA.pVO);
		}
	}

	/// <summary>
	/// count is only appended to the shown name, e.g. count 3 shows the case's colored name
	/// followed by x3.
	/// </summary>
	public static void ShowNewCase(CaseVO caseVO, int count = 1)
	{
		BaseSingle<UIManager>.GetInstance().ShowUI(ShowTipEffUI.UIName, UITools.BlackScreenLayer);
		Instance.SetData(caseVO, count);
	}

	public static void ShowNewClerk(ClerkData clerkDA)
	{
		BaseSingle<UIManager>.GetInstance().ShowUI(ShowTipEffUI.UIName, UITools.BlackScreenLayer);
		Instance.SetData(clerkDA);
	}

	public static void ShowNewVisitor(VisitorVO vVO)
	{
		BaseSingle<UIManager>.GetInstance().ShowUI(ShowTipEffUI.UIName, UITools.BlackScreenLayer);
		Instance.SetData(vVO);
	}

	public static void ShowNewProduct(BaseVO vo, int count = 1)
	{
		BaseSingle<UIManager>.GetInstance().ShowUI(ShowTipEffUI.UIName, UITools.BlackScreenLayer);
		Instance.SetData(vo, count);
	}

	public static EventDispatcher<EventData> OnConfirm
	{
		get
		{
			if (ShowTipEffUI.onConfirmDispatcher == null)
			{
				ShowTipEffUI.onConfirmDispatcher = new EventDispatcher<EventData>();
			}
			return ShowTipEffUI.onConfirmDispatcher;
		}
	}

	public ShowTipEffUI(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();
		txt_title = GetComponentByChild<Text>("txt_title");
		RectTransform name = GetComponentByChild<RectTransform>("name");
		txt_name = name.GetComponentByChild<Text>("txt_name");
		btn = GetComponentByChild<Button>("btn");
		txt_next = GetComponentByChild<Text>("txt_next");
		RectTransform item = GetComponentByChild<RectTransform>("item");
		propUI = PropsItemUI.GetNewEntity();
		propUI.SetParent(item);
		propUI.transfrom.anchoredPosition = Vector2.zero;
		caseUI = CaseItemUI.GetNewEntity();
		caseUI.SetParent(item);
		caseUI.transfrom.anchoredPosition = Vector2.zero;
		// The NPC head is not prebuilt; its container is kept so that SetData for clerks and
		// visitors can create the head inside the same item slot.
		npcCon = item;
		productUI = ProductItemUI.GetNewEntity();
		productUI.SetParent(item);
		productUI.transfrom.anchoredPosition = Vector2.zero;
		RectTransform dic = GetComponentByChild<RectTransform>("txt_desc");
		propsInfoUI = new ShowTipEffectPropsInfoUI(dic.Find("propsInfo").gameObject);
		propsInfoUI.HideUI();
		caseInfoUI = new ShowTipEffectCaseInfoUI(dic.Find("caseInfo").gameObject);
		caseInfoUI.HideUI();
		clerkInfoUI = new ShowTipEffectClerkInfoUI(dic.Find("clerkInfo").gameObject);
		clerkInfoUI.HideUI();
		visitorInfoUI = new ShowTipEffectVisitorInfoUI(dic.Find("visitorInfo").gameObject);
		visitorInfoUI.HideUI();
		productInfoUI = new ShowTipEffectProductInfoUI(dic.Find("productInfo").gameObject);
		productInfoUI.HideUI();
		Instance = this;
	}

	protected override void RenderUIText()
	{
		base.RenderUIText();
		txt_next.text = configMgr.gameTextDic["20_39"];
	}

	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();
		// The button and hint start hidden on every show, so the panel cannot be dismissed before
		// ShowBtn reveals them.
		btn.gameObject.SetActive(false);
		txt_next.gameObject.SetActive(false);
		GameRunner.CurrMainRunner.StartCoroutine(ShowBtn());
		BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_gainItem");
		EventData evt = new EventData("PAUSE_GAME");
		evt.SetParameter("ui", this);
		evt.Send();
		evt.CleanUp();
	}

	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();
		// The head entity is handed back on hide, so the next clerk or visitor creates a new one.
		if(npcUI != null)
		{
			UITools.RecoveryUIEntity(npcUI);
			npcUI = null;
		}
		EventData evt = new EventData("PLAY_GAME");
		evt.SetParameter("ui", this);
		evt.Send();
		evt.CleanUp();
	}

	protected override void AddListener()
	{
		RemoveListener();
		btn.onClick.AddListener(OnBtnClickHnadle);
	}

	protected override void RemoveListener()
	{
		btn.onClick.RemoveListener(OnBtnClickHnadle);
	}

	/// <summary>
	/// Hides first and then dispatches OnConfirm with null data, but only if something has created
	/// the dispatcher by reading OnConfirm.
	/// </summary>
	void OnBtnClickHnadle()
	{
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		if (ShowTipEffUI.onConfirmDispatcher != null)
		{
			ShowTipEffUI.onConfirmDispatcher.Dispatcher(null);
		}
	}

	IEnumerator ShowBtn()
	{
		// Real time is used, so a zero or reduced Time.timeScale does not hold the button back.
		yield return new WaitForSecondsRealtime(1.5f);
		btn.gameObject.SetActive(true);
		txt_next.gameObject.SetActive(true);
	}

	void SetData(PropsVO pVO)
	{
		propUI.SetData(pVO);
		propUI.ShowUI();
		propsInfoUI.SetData(pVO);
		propsInfoUI.ShowUI();
		txt_name.text = pVO.ColorName;
		txt_title.text = configMgr.gameTextDic["20_84"];
		if(npcUI != null)
		{
			UITools.RecoveryUIEntity(npcUI);
			npcUI = null;
		}
		caseUI.HideUI();
		caseInfoUI.HideUI();
		clerkInfoUI.HideUI();
		visitorInfoUI.HideUI();
		productUI.HideUI();
		productInfoUI.HideUI();
	}

	void SetData(CaseVO caseVO, int count)
	{
		caseUI.SetData(caseVO);
		caseUI.ShowUI();
		caseInfoUI.SetData(caseVO);
		caseInfoUI.ShowUI();
		txt_name.text = caseVO.ColorName + "x" + count;
		txt_title.text = configMgr.gameTextDic["20_85"];
		if(npcUI != null)
		{
			UITools.RecoveryUIEntity(npcUI);
			npcUI = null;
		}
		propUI.HideUI();
		propsInfoUI.HideUI();
		clerkInfoUI.HideUI();
		visitorInfoUI.HideUI();
		productUI.HideUI();
		productInfoUI.HideUI();
	}

	void SetData(ClerkData clerkDA)
	{
		// Reuses the head if a clerk or visitor was shown last with no hide in between. Otherwise
		// it creates one at scale one, 50 units above the slot's centre.
		if(npcUI == null)
		{
			npcUI = NpcHeadItemUI.GetNewEntity();
			npcUI.SetParent(npcCon);
			npcUI.transfrom.localScale = Vector3.one;
			npcUI.transfrom.anchoredPosition = new Vector2(0, 50);
		}
		npcUI.SetData(clerkDA);
		clerkInfoUI.SetData(clerkDA);
		clerkInfoUI.ShowUI();
		txt_name.text = clerkDA.ColorName;
		txt_title.text = configMgr.gameTextDic["20_86"];
		propUI.HideUI();
		propsInfoUI.HideUI();
		caseUI.HideUI();
		caseInfoUI.HideUI();
		visitorInfoUI.HideUI();
		productUI.HideUI();
		productInfoUI.HideUI();
	}

	void SetData(VisitorVO vVO)
	{
		if(npcUI == null)
		{
			npcUI = NpcHeadItemUI.GetNewEntity();
			npcUI.SetParent(npcCon);
			npcUI.transfrom.localScale = Vector3.one;
			npcUI.transfrom.anchoredPosition = new Vector2(0, 50);
		}
		npcUI.SetData(vVO);
		visitorInfoUI.SetData(vVO);
		visitorInfoUI.ShowUI();
		txt_name.text = vVO.ColorName;
		txt_title.text = configMgr.gameTextDic["20_87"];
		propUI.HideUI();
		propsInfoUI.HideUI();
		caseUI.HideUI();
		caseInfoUI.HideUI();
		clerkInfoUI.HideUI();
		productUI.HideUI();
		productInfoUI.HideUI();
	}

	void SetData(BaseVO vo, int count)
	{
		productUI.SetData(vo);
		productUI.ShowUI();
		productInfoUI.SetData(vo);
		productInfoUI.ShowUI();
		// The name depends on the runtime type. Textbooks and case blueprints append the count,
		// floor themes and finance cards use their plain name, and ideas use their colored name
		// without a count. Any other BaseVO leaves txt_name as the previous show set it.
		if (vo is TextbookVO)
		{
			TextbookVO tVO = vo as TextbookVO;
			txt_name.text = tVO.ColorName + "x" + count;
		}
		else if (vo is CaseBlueprintVO)
		{
			CaseBlueprintVO cVO = vo as CaseBlueprintVO;
			txt_name.text = cVO.ColorName + "x" + count;
		}
		else if (vo is FloorThemeVO)
		{
			FloorThemeVO fVO = vo as FloorThemeVO;
			txt_name.text = fVO.name;
		}
		else if (vo is FinanceCardVO)
		{
			FinanceCardVO fVO = vo as FinanceCardVO;
			txt_name.text = fVO.name;
		}
		else if (vo is IdeaVO)
		{
			IdeaVO iVO = vo as IdeaVO;
			txt_name.text = iVO.ColorName;
		}
		txt_title.text = configMgr.gameTextDic["20_88"];
		caseUI.HideUI();
		caseInfoUI.HideUI();
		clerkInfoUI.HideUI();
		visitorInfoUI.HideUI();
		propUI.HideUI();
		propsInfoUI.HideUI();
		if(npcUI != null)
		{
			UITools.RecoveryUIEntity(npcUI);
			npcUI = null;
		}
	}
}

public class ShowTipEffectPropsInfoUI : BaseCustomUI
{
	Text txt_desc;
	Text txt_1;
	Text txt_2;
	Text txt_3;
	Text txt_profit;
	Text txt_combo;
	Text txt_attrib;
	Dictionary<VisitorType, RectTransform> supportDic;
	public ShowTipEffectPropsInfoUI(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();
		txt_desc = transfrom.Find("txt_desc").GetComponent<Text>();
		RectTransform statSL = GetComponentByChild<RectTransform>("stat_profit");
		txt_profit = statSL.GetComponentByChild<Text>("txt_content");
		txt_1 = statSL.Find("txt_1").GetComponent<Text>();
		RectTransform statCount = GetComponentByChild<RectTransform>("stat_combo");
		txt_2 = statCount.Find("txt_2").GetComponent<Text>();
		txt_combo = statCount.GetComponentByChild<Text>("txt_content");
		RectTransform statAttrib = GetComponentByChild<RectTransform>("stat_attrib");
		txt_3 = statAttrib.Find("txt_3").GetComponent<Text>();
		txt_attrib = statAttrib.GetComponentByChild<Text>("txt_content");
		RectTransform spr = GetComponentByChild<RectTransform>("support");
		supportDic = new Dictionary<VisitorType, RectTransform>();
		// Builds one entry per VisitorType value by finding a child named type plus the numeric
		// value, e.g. a value of 2 maps to type2. Every enum value needs such a child.
		foreach (VisitorType vt in Enum.GetValues(typeof(VisitorType)))
		{
			supportDic.Add(vt, spr.GetComponentByChild<RectTransform>("type" + (int)vt));
		}
	}

	protected override void RenderUIText()
	{
		base.RenderUIText();
		txt_desc.text = configMgr.gameTextDic["20_89"];
		txt_1.text = configMgr.gameTextDic["20_90"];
		txt_2.text = configMgr.gameTextDic["20_91"];
		txt_3.text = configMgr.gameTextDic["20_92"];
	}

	public void SetData(PropsVO pVO)
	{
		// Zero or positive popularity gets a green label with an explicit plus, e.g. pop 5 reads
		// +5. Negative values are red and carry their own minus sign, e.g. -3.
		if (pVO.pop >= 0)
		{
			txt_attrib.text = "<color=#00ff00>" + configMgr.gameTextDic["20_93"] + "+" + pVO.pop + "</color>";
		}
		else
		{
			txt_attrib.text = "<color=#ff0000>" + configMgr.gameTextDic["20_93"] + pVO.pop + "</color>";
		}
		// Profit is price minus cost, e.g. a price of 120 and a cost of 80 show a green 40; a loss
		// shows in red.
		int profit = pVO.price - pVO.cost;
		if (profit >= 0)
		{
			txt_profit.text = "<color=#00ff00>" + profit + "</color>";
		}
		else
		{
			txt_profit.text = "<color=#ff0000>" + profit + "</color>";
		}
		int count;
		RectTransform SL;
		foreach (VisitorType vt in supportDic.Keys)
		{
			int key = (int)vt;
			SL = supportDic[vt];
			// audience is indexed by the VisitorType's numeric value, so it needs an entry for
			// every value in the enum. The type equal to topAudienceType is tinted green and every
			// other type white.
			count = pVO.audience[key];
			if (key == pVO.topAudienceType)
			{
				SL.GetComponentByChild<Text>("txt_value").color = Color.green;
			}
			else
			{
				SL.GetComponentByChild<Text>("txt_value").color = Color.white;
			}
			SL.GetComponentByChild<Text>("txt_value").text = count.ToString();
			SL.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["v_" + key];
		}
		// Combo progress reads used over total, e.g. 2/5; when this prop has no combo dictionary,
		// the total is 0.
		int useCount = StoreUtility.GetTakePropsComboCount(pVO.id);
		int totalCount = 0;
		Dictionary<string, PropsComboVO> PropsComboDic = BaseSingle<PropsComboManager>.GetInstance().GetPropsComboDicWithPID(pVO.id);
		if (PropsComboDic != null)
		{
			totalCount = PropsComboDic.Count;
		}
		txt_combo.text = "<color=#00ff00>" + useCount + "/" + totalCount + "</color>";
	}
}
