/// <summary>
/// Shows a pop-up where the player renames one clerk, then reports the chosen name to whoever
/// listens on OnRename. ShowClerkRenameUI asks UIManager to open the panel and then fills it
/// through the static Instance, which InitUI sets. ShowUI creates the pooled head and option-bar
/// entities, and HideUI returns them to the pool. HideUI also fires OnHide and then removes the
/// listeners from both dispatchers, so callers must subscribe again each time the panel opens.
/// Confirm checks the name length, runs the text through CleanWord, dispatches it and hides the
/// panel.
/// </summary>
public class ClerkRenameUI : BaseCustomUI {
	private static ClerkRenameUI Instance;
	private static EventDispatcher<EventData> onHideDispatcher;
	private static EventDispatcher<EventData> onRenameDispatcher;
	public const string UIName = "ClerkRenameUI";

	/// <summary>
	/// Created on first access. HideUI dispatches it with a null payload and then removes every
	/// listener, so a listener runs at most once per hide.
	/// </summary>
	public static EventDispatcher<EventData> OnHide {
		get {
			if (onHideDispatcher == null) {
				onHideDispatcher = new EventDispatcher<EventData>();
			}
			return onHideDispatcher;
		}
	}

	/// <summary>
	/// Listeners receive an EventData whose "name" parameter holds the cleaned name. HideUI clears
	/// them on every hide without firing them, including when the user cancels.
	/// </summary>
	public static EventDispatcher<EventData> OnRename {
		get {
			if (onRenameDispatcher == null) {
				onRenameDispatcher = new EventDispatcher<EventData>();
			}
			return onRenameDispatcher;
		}
	}

	public static void ShowClerkRenameUI(ClerkData data) {
		BaseSingle<UIManager>.GetInstance().ShowUI("ClerkRenameUI", UITools.PopLayer);
		// Instance is only set at the end of InitUI. SetClerkInfo also dereferences npcUI, which
		// is only created in ShowUI, so the panel must be shown before this call.
		Instance.SetClerkInfo(data);
	}

	private UnityEngine.UI.Button btn_confirm;
	private UnityEngine.UI.Text txt_edu_school;
	private UnityEngine.UI.Text txt_desc;
	private UnityEngine.UI.InputField txt_name;
	private UnityEngine.Transform npcCon;
	private NpcHeadItemUI npcUI;
	private CommonClerkAbilityUI abilityUI;
	private CommonOptionBarUI opBarUI;

	private UnityEngine.UI.Text txt_title;
	private TalkUI talkUI;
	private UnityEngine.UI.Text txt_1;
	private UnityEngine.UI.Text txt_2;

	public ClerkRenameUI(UnityEngine.GameObject _assets) : base(_assets) {}

	protected override void InitUI() {
		base.InitUI();

		UnityEngine.RectTransform panel = GetComponentByChild<UnityEngine.RectTransform>("panel");
		txt_title = panel.Find("txt_title").GetComponent<UnityEngine.UI.Text>();

		UnityEngine.RectTransform con = UIUtility.GetComponentByChild<UnityEngine.RectTransform>(panel, "infoCon");
		talkUI = new TalkUI(con.Find("TalkUI").gameObject);
		txt_edu_school = UIUtility.GetComponentByChild<UnityEngine.UI.Text>(con, "txt_edu_school");
		txt_desc = UIUtility.GetComponentByChild<UnityEngine.UI.Text>(con, "txt_desc");
		npcCon = con.Find("NpcHeadItemUI");

		con = UIUtility.GetComponentByChild<UnityEngine.RectTransform>(panel, "abilityCon");
		abilityUI = CommonClerkAbilityUI.GetNewEntity();
		abilityUI.SetParent(con);
		abilityUI.transfrom.anchoredPosition = UnityEngine.Vector2.zero;

		con = UIUtility.GetComponentByChild<UnityEngine.RectTransform>(panel, "inputCon");
		txt_1 = con.Find("txt_1").GetComponent<UnityEngine.UI.Text>();
		txt_name = UIUtility.GetComponentByChild<UnityEngine.UI.InputField>(con, "txt_name");

		btn_confirm = UIUtility.GetComponentByChild<UnityEngine.UI.Button>(panel, "btn_confirm");

		txt_2 = panel.Find("descCon").Find("txt_2").GetComponent<UnityEngine.UI.Text>();

		// Assigned last so the static ShowClerkRenameUI reaches this object once its widgets are
		// bound.
		Instance = this;
	}

	protected override void RenderUIText() {
		base.RenderUIText();
		txt_title.text = configMgr.gameTextDic["6_1"];
		talkUI.SetTalkString(configMgr.gameTextDic["6_2"]); 
		txt_1.text = configMgr.gameTextDic["6_3"];
		txt_2.text = configMgr.gameTextDic["6_4"];
		btn_confirm.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = configMgr.gameTextDic["b_2"];
	}

	public override void ShowUI() {
		base.ShowUI();
		// AddListener removes the handlers before adding them, so showing the panel repeatedly
		// does not stack confirm callbacks.
		AddListener();

		// HideUI recycles npcUI and sets it to null, so a fresh pooled entity is taken on each
		// show.
		if(npcUI == null) {
			npcUI = NpcHeadItemUI.GetNewEntity();
			npcUI.SetParent(npcCon);
			npcUI.transfrom.localScale = UnityEngine.Vector3.one;
			npcUI.transfrom.anchoredPosition = UnityEngine.Vector3.zero;
		}

		if (opBarUI == null) {
			opBarUI = CommonOptionBarUI.GetNewEntity();
			opBarUI.SetParent(this.transfrom);
			opBarUI.transfrom.SetAsLastSibling();
			opBarUI.transfrom.anchoredPosition = UnityEngine.Vector2.zero;
			opBarUI.transfrom.localScale = UnityEngine.Vector3.one;
			opBarUI.SetTip(configMgr.gameTextDic["6_5"]);
			// The option bar's back action is the only cancel path, and it just hides the panel
			// without dispatching OnRename.
			opBarUI.SetBackHandle(OnBtnCancelClickHandle);
		}
		abilityUI.ShowUI();
	}

	public override void HideUI() {
		base.HideUI();
		RemoveListener();
		if(npcUI != null) {
			UITools.RecoveryUIEntity(npcUI);
			npcUI = null;
		}
		if (opBarUI != null) {
			UITools.RecoveryUIEntity(opBarUI);
			opBarUI = null;
		}

		abilityUI.HideUI();

		// Dispatch comes before RemoveAllListener so that listeners registered for this session
		// still get the hide call.
		if (onHideDispatcher != null) {
			onHideDispatcher.Dispatcher(null);
			onHideDispatcher.RemoveAllListener();
		}

		// Rename listeners are dropped unfired here. A confirm dispatches OnRename before calling
		// HideUI, so they still run.
		if (onRenameDispatcher != null) {
			onRenameDispatcher.RemoveAllListener();
		}
	}

	protected override void AddListener() {
		RemoveListener();

		btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
		txt_name.onValidateInput = OnValidateInputHandle;
	}

	private void OnBtnCancelClickHandle() {
		UITools.PlayBtnClickSFX();
		BaseSingle<UIManager>.GetInstance().HideUI("ClerkRenameUI");
	}

	private void OnBtnConfirmClickHandle() {
		UITools.PlayBtnClickSFX();
		// The length comes from StringUtility.GetStringLentgh and may differ from text.Length. An
		// empty result or a result over 12 shows a tip and leaves the panel open.
		int length = StringUtility.GetStringLentgh(txt_name.text);
		if (length <= 0 || length > 12) {
			TipsUI.ShowTips(configMgr.gameTextDic["6_6"]);
			return;
		}
		// Listeners get the cleaned name, not the raw input. CleanUp runs right after dispatch, so
		// listeners should read the parameter during the call rather than keep the EventData.
		string text = configMgr.CleanWord(txt_name.text);

		if (onRenameDispatcher != null) {
			EventData data = new EventData();
			data.SetParameter("name", text);
			onRenameDispatcher.Dispatcher(data);
			data.CleanUp();
		}

		// Hiding after the dispatch matters, because HideUI clears the OnRename listeners.
		BaseSingle<UIManager>.GetInstance().HideUI("ClerkRenameUI");
	}

	protected override void RemoveListener() {
		btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
		txt_name.onValidateInput = null;
	}

	/// <summary>
	/// Returning '\0' makes the InputField drop the typed character. Any attempted keystroke, even
	/// a rejected one, enables the confirm button.
	/// </summary>
	private char OnValidateInputHandle(string text, int charIndex, char addedChar) {
		btn_confirm.interactable = true;
		if(!StringUtility.IsValidChar(addedChar)) return '\0';
		return addedChar;
	}

	private int GetNameLentgh() {
		int lennth = 0;
		string text = txt_name.text;
		for (int i = 0; i < text.Length; i++) {
			char a = text[i];
		}
		return lennth;
	}

	private void SetClerkInfo(ClerkData cDA) {
		npcUI.SetData(cDA);
		abilityUI.SetDataWithAddValue(cDA);
		// The attribute entry is looked up by majorType. It supplies the major's name and the
		// default description.
		ClerkAttribVO cAVO = BaseSingle<ConfigManager>.GetInstance().GetClerkAttribVO(cDA.majorType);
		// The "[text]" placeholder becomes EduName followed directly by the major name.
		txt_edu_school.text = configMgr.gameTextDic["6_7"].Replace("[text]", cDA.EduName + cAVO.major);
		txt_name.text = cDA.name;
		// Special clerks show their own description instead of the major's description.
		if (cDA.IsSPClerk) {
			txt_desc.text = cDA.spVO.desc;
		}
		else {
			txt_desc.text = cAVO.desc;
		}
		// Disabled last, so the panel opens with confirm off until the user types a character.
		btn_confirm.interactable = false;
	}
}
