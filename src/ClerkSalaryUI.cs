/// <summary>
/// Lets the player raise one clerk's daily salary and previews the effect before applying it. The
/// raise ranges from 0 up to maxSalary. It is set by dragging a marker along x positions 30 to 320,
/// by tapping the minus and plus buttons for steps of 10, or by holding them for steps of 1. Every
/// change recomputes the new salary, the total staff cost after store effects, and the clerk's
/// predicted mood icon. Showing the panel sends PAUSE_GAME and hiding it sends PLAY_GAME. Confirm
/// plays a conversation, and only when that conversation closes does the code apply the salary and
/// mood, send RAISES_CLERK and close this panel.
/// </summary>
public class ClerkSalaryUI : BaseCustomUI {
	private static ClerkSalaryUI Instance;
	private static EventDispatcher<EventData> onHideDispatcher;
	public const string UIName = "ClerkSalaryUI";

	public static EventDispatcher<EventData> OnHide {
		get {
			if (onHideDispatcher == null) {
				onHideDispatcher = new EventDispatcher<EventData>();
			}
			return onHideDispatcher;
		}
	}


	public static void ShowClerkSalaryUI(ClerkData data) {
		BaseSingle<UIManager>.GetInstance().ShowUI("ClerkSalaryUI", UITools.PopLayer);
		// Instance is set in InitUI. SetClerkInfo uses npcUI and opBarUI, which are only created
		// in ShowUI, so the panel must be shown first.
		Instance.SetClerkInfo(data);
	}

	private UnityEngine.UI.Button btn_confirm;
	private UnityEngine.UI.Text txt_salaryBefore;
	private UnityEngine.UI.Text txt_salaryAfter;
	private UnityEngine.UI.Text txt_costBefore;
	private UnityEngine.UI.Text txt_costAfter;
	private UnityEngine.UI.Image img_target;
	private UnityEngine.UI.Text txt_count;
	private UnityEngine.UI.Button btn_Minus;
	private UnityEngine.UI.Button btn_Plus;
	private UnityEngine.UI.Text txt_nameName;
	private UnityEngine.Transform npcCon;
	private NpcHeadItemUI npcUI;
	private TalkUI talkUI;
	private UnityEngine.UI.Image icon_feedback;
	private CommonOptionBarUI opBarUI;
	private UnityEngine.UI.Text txt_title;
	private UnityEngine.UI.Text txt_1;
	private UnityEngine.UI.Text txt_2;

	private ClerkData clerkDA;
	/// <summary>
	/// Raw raise chosen by the user, from 0 to maxSalary, before store effects are applied.
	/// </summary>
	private int addSalary;
	/// <summary>
	/// Sum of every clerk's Salary before the raise, computed in SetClerkInfo.
	/// </summary>
	private int cost;
	/// <summary>
	/// Raise cap for this session: 100, reduced so that Salary plus the raise never exceeds
	/// MaxSalary.
	/// </summary>
	private int maxSalary;
	private int feedBack;
	/// <summary>
	/// Shared by two input modes. While dragging it holds the last mouse x; while a minus or plus
	/// button is held it holds the step direction, -1 or +1.
	/// </summary>
	private float downX;
	/// <summary>
	/// Countdown before a held button starts repeating. After the first 0.5s it steps every 0.05s,
	/// and on release it tells a tap from a hold.
	/// </summary>
	private float delayTime;

	private GameRunner pointDownRunner;
	/// <summary>
	/// Work done on each runner tick. Pointer-up handlers set it to null, and the next tick then
	/// stops the runner.
	/// </summary>
	private System.Action runnerFun;

	public ClerkSalaryUI(UnityEngine.GameObject _assets) : base(_assets) {}

	protected override void InitUI() {
		base.InitUI();

		UnityEngine.RectTransform panel = GetComponentByChild<UnityEngine.RectTransform>("panel");
		txt_title = panel.Find("txt_title").GetComponent<UnityEngine.UI.Text>();

		btn_confirm = UIUtility.GetComponentByChild<UnityEngine.UI.Button>(panel, "btn_confirm");

		UnityEngine.RectTransform con = UIUtility.GetComponentByChild<UnityEngine.RectTransform>(panel, "stat");
		txt_1 = con.Find("txt_1").GetComponent<UnityEngine.UI.Text>();
		txt_2 = con.Find("txt_2").GetComponent<UnityEngine.UI.Text>();
		txt_salaryBefore = UIUtility.GetComponentByChild<UnityEngine.UI.Text>(con, "txt_salaryBefore");
		txt_salaryAfter = UIUtility.GetComponentByChild<UnityEngine.UI.Text>(con, "txt_salaryAfter");
		txt_costBefore = UIUtility.GetComponentByChild<UnityEngine.UI.Text>(con, "txt_costBefore");
		txt_costAfter = UIUtility.GetComponentByChild<UnityEngine.UI.Text>(con, "txt_costAfter");

		con = UIUtility.GetComponentByChild<UnityEngine.RectTransform>(panel, "sld_ctrl");
		img_target = UIUtility.GetComponentByChild<UnityEngine.UI.Image>(con, "img_target");
		txt_count = UIUtility.GetComponentByChild<UnityEngine.UI.Text>(img_target.transform, "txt_count");
		btn_Minus = UIUtility.GetComponentByChild<UnityEngine.UI.Button>(con, "btn_Minus");
		btn_Plus = UIUtility.GetComponentByChild<UnityEngine.UI.Button>(con, "btn_Plus");

		txt_nameName = UIUtility.GetComponentByChild<UnityEngine.UI.Text>(panel, "txt_nameName");

		con = UIUtility.GetComponentByChild<UnityEngine.RectTransform>(panel, "item");
		npcCon = con.Find("NpcHeadItemUI");

		talkUI = new TalkUI(con.Find("TalkUI").gameObject);
		con = UIUtility.GetComponentByChild<UnityEngine.RectTransform>(con, "TalkUI");
		icon_feedback = UIUtility.GetComponentByChild<UnityEngine.UI.Image>(con, "icon_feedback");

		// Every tick of this runner goes through OnPointDownRunnerHandle, which either runs
		// runnerFun or stops the runner.
		pointDownRunner = new GameRunner(OnPointDownRunnerHandle);
		Instance = this;
	}

	protected override void RenderUIText() {
		base.RenderUIText();
		txt_title.text = configMgr.gameTextDic["7_1"];
		txt_1.text = configMgr.gameTextDic["7_2"];
		txt_2.text = configMgr.gameTextDic["7_3"];
		btn_confirm.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = configMgr.gameTextDic["b_2"];
	}

	public override void ShowUI() {
		base.ShowUI();

		AddListener();

		if (npcUI == null) {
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
			opBarUI.SetBackHandle(OnBtnBackClickHandle);
		}

		// Pauses the game while the panel is open. HideUI sends the matching PLAY_GAME.
		EventData data = new EventData("PAUSE_GAME");
		data.SetParameter("ui", this);
		data.Send();
		data.CleanUp();
	}

	public override void HideUI() {
		base.HideUI();
		RemoveListener();

		if (npcUI != null) {
			UITools.RecoveryUIEntity(npcUI);
			npcUI = null;
		}

		if (opBarUI != null) {
			UITools.RecoveryUIEntity(opBarUI);
			opBarUI = null;
		}

		clerkDA = null;
		// Stopping the runner and clearing runnerFun keeps a press still in progress from acting
		// on a hidden panel whose clerkDA is null.
		pointDownRunner.Stop();
		runnerFun = null;

		EventData data = new EventData("PLAY_GAME");
		data.SetParameter("ui", this);
		data.Send();
		data.CleanUp();

		// Fired after PLAY_GAME. Its listeners are then removed, so each hide notifies current
		// subscribers only once.
		if (onHideDispatcher != null) {
			onHideDispatcher.Dispatcher(null);
			onHideDispatcher.RemoveAllListener();
		}
	}

	protected override void AddListener() {
		// Clears existing handlers first, so repeated shows do not register the confirm callback
		// twice.
		RemoveListener();

		btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
		UIEventListener.Get(img_target.gameObject).onDownHandler = OnTargetDownHandle;
		UIEventListener.Get(img_target.gameObject).onUpHandler = OnTargetUpHandle;
		UIEventListener.Get(btn_Minus.gameObject).onDownHandler = OnMinusDownHandle;
		UIEventListener.Get(btn_Minus.gameObject).onUpHandler = OnMinusUpHandle;
		UIEventListener.Get(btn_Plus.gameObject).onDownHandler = OnPlusDownHandle;
		UIEventListener.Get(btn_Plus.gameObject).onUpHandler = OnPlusUpHandle;
	}

	protected override void RemoveListener() {
		btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
		UIEventListener.Get(img_target.gameObject).onDownHandler = null;
		UIEventListener.Get(img_target.gameObject).onUpHandler = null;
		UIEventListener.Get(btn_Minus.gameObject).onDownHandler = null;
		UIEventListener.Get(btn_Minus.gameObject).onUpHandler = null;
		UIEventListener.Get(btn_Plus.gameObject).onDownHandler = null;
		UIEventListener.Get(btn_Plus.gameObject).onUpHandler = null;
	}

	private void OnTargetDownHandle(UIEventData e) {
		// Stores the starting mouse x so that each tick moves the marker by the mouse's horizontal
		// travel since the previous tick.
		downX = UnityEngine.Input.mousePosition.x;
		runnerFun = OnImgTargetDown;
		pointDownRunner.Start();
	}

	private void OnTargetUpHandle(UIEventData e) {
		runnerFun = null;
	}

	private void OnImgTargetDown() {
		// Converts screen pixels into the 720-wide layout units. With Screen.width 1440, a 100px
		// mouse move shifts the marker 50 units.
		float x = (UnityEngine.Input.mousePosition.x - downX) * (720f / UnityEngine.Screen.width);
		downX = UnityEngine.Input.mousePosition.x;
		UnityEngine.Vector2 pos = img_target.rectTransform.anchoredPosition;
		x += pos.x;
		x = UnityEngine.Mathf.Clamp(x, 30, 320);
		pos.x = x;
		img_target.rectTransform.anchoredPosition = pos;
		// Maps the marker's 30–320 range linearly onto 0–maxSalary. With maxSalary 100 and x 175:
		// (175-30)/290 = 0.5, which gives a raise of 50.
		addSalary = UnityEngine.Mathf.RoundToInt(((x - 30) / 290) * maxSalary);
		RefreshSalary();
		RefreshFeedback();
	}

	private void OnPointDownRunnerHandle(float t) {
		if (runnerFun != null) {
			runnerFun();
		}
		else {
			pointDownRunner.Stop();
		}
	}

	private void OnMinusDownHandle(UIEventData e) {
		downX = -1;
		delayTime = 0.50f;
		runnerFun = OnBtnDown;
		pointDownRunner.Start();
	}

	private void OnMinusUpHandle(UIEventData e) {
		runnerFun = null;
		// If delayTime is still above 0.05, the hold never began repeating, so the press counts as
		// a tap of 10. A release after 0.3s leaves 0.2 and takes this branch. Once repeating has
		// started, delayTime is at or below 0.05 and nothing extra happens.
		if (delayTime > 0.05f) {
			UITools.PlayBtnClickSFX();
			if (addSalary > 0) {
				addSalary -= 10;
				addSalary = UnityEngine.Mathf.Max(addSalary, 0);
				UnityEngine.Vector2 pos = img_target.rectTransform.anchoredPosition;
				// Inverse of the drag mapping: a raise of 50 with maxSalary 100 places the marker
				// at x 175.
				pos.x = (addSalary * 1.0f / maxSalary) * 290 + 30;
				img_target.rectTransform.anchoredPosition = pos;
				RefreshSalary();
				RefreshFeedback();
			}
		}
	}

	private void OnPlusDownHandle(UIEventData e) {
		downX = 1;
		delayTime = 0.50f;
		runnerFun = OnBtnDown;
		pointDownRunner.Start();
	}

	private void OnPlusUpHandle(UIEventData e) {
		runnerFun = null;
		if (delayTime > 0.05f) {
			UITools.PlayBtnClickSFX();
			// A tap adds 10 but Min caps the result at maxSalary, so with maxSalary 55 and a raise
			// of 50 the result is 55.
			if (addSalary < maxSalary) {
				addSalary += 10;
				addSalary = UnityEngine.Mathf.Min(addSalary, maxSalary);
				UnityEngine.Vector2 pos = img_target.rectTransform.anchoredPosition;
				pos.x = (addSalary * 1.0f / maxSalary) * 290 + 30;
				img_target.rectTransform.anchoredPosition = pos;
				RefreshSalary();
				RefreshFeedback();
			}
		}
	}

	private void OnBtnDown() {
		// Uses unscaled time, so the repeat timing works regardless of Time.timeScale.
		delayTime -= UnityEngine.Time.unscaledDeltaTime;
		if (delayTime <= 0) {
			// downX holds the direction set by the press handler, so each repeat moves the raise
			// by exactly 1 in that direction.
			addSalary += (int)downX;
			addSalary = UnityEngine.Mathf.Clamp(addSalary, 0, maxSalary);
			UnityEngine.Vector2 pos = img_target.rectTransform.anchoredPosition;
			pos.x = (addSalary * 1.0f / maxSalary) * 290 + 30;
			img_target.rectTransform.anchoredPosition = pos;
			RefreshSalary();
			RefreshFeedback();
			// After the first step, later steps come every 0.05s for as long as the button stays
			// held.
			delayTime = 0.05f;
		}
	}

	private void OnBtnConfirmClickHandle() {
		UITools.PlayBtnClickSFX();
		// Integer division: a raise of 50 gives mood 10 and conversation 131, while a raise of 45
		// gives mood 9 and conversation 132.
		int addMood = addSalary / 5;
		int rId = 0;
		if(addMood >= 10) {
			rId = 131;
		}
		else {
			rId = 132;
		}

		// This panel is hidden, not closed, while the conversation runs. The OnHide listener below
		// reactivates it before closing it properly.
		this.gameObject.SetActive(false);
		ConversationUI.ShowConversationUI(clerkDA, rId);
		ConversationUI.OnHide.AddListener(e => {
			this.gameObject.SetActive(true);
			// The raw addSalary is applied here, not the effect-adjusted amount shown in the
			// preview.
			clerkDA.AddSalary(addSalary);
			if (addMood != 0) {
				// Mood is only added for a non-zero raise. A raise under 5 gives addMood 0 and
				// skips this call.
				clerkDA.moodDA.AddOtherMood(11, addMood);
			}
			EventData data = new EventData("RAISES_CLERK");
			data.SetParameter("clerkDA", clerkDA);
			data.Send();
			data.CleanUp();
			// Closing through UIManager runs HideUI, which sends PLAY_GAME and fires OnHide.
			BaseSingle<UIManager>.GetInstance().HideUI("ClerkSalaryUI");
		});
	}

	private void OnBtnBackClickHandle() {
		UITools.PlayBtnClickSFX();
		BaseSingle<UIManager>.GetInstance().HideUI("ClerkSalaryUI");
	}

	private void SetClerkInfo(ClerkData da) {
		clerkDA = da;
		npcUI.SetData(da);
		txt_nameName.text = da.ColorName;

		opBarUI.SetTip(configMgr.gameTextDic["7_4"].Replace("[name]", da.ColorName));

		// Copies the clerk values into a list and sums every clerk's Salary, including this
		// clerk's. The loop variable shadows the field only inside the loop; after it, clerkDA
		// again means the field set above.
		System.Collections.Generic.List<ClerkData> list = new System.Collections.Generic.List<ClerkData>(BaseSingle<GameManager>.GetInstance().GetClerkDic().Values);
		cost = 0;
		foreach (ClerkData clerkDA in list) {
			cost += clerkDA.Salary;
		}

		addSalary = 0;
		// Total cost and current salary are shown once per open; only the "after" texts change as
		// the raise moves.
		txt_costBefore.text = "" + GetActualCost(cost);
		txt_salaryBefore.text = "" + clerkDA.Salary;
		// Both refreshes run with a raise of 0, so the starting preview shows no change and
		// confirm starts out disabled.
		RefreshFeedback();
		RefreshSalary();

		UnityEngine.Vector2 imgTargetPos = img_target.rectTransform.anchoredPosition;
		imgTargetPos.x = 30;
		img_target.rectTransform.anchoredPosition = imgTargetPos;

		// Sizes the name label to its text's preferred width.
		UnityEngine.Vector2 nameTextSize = txt_nameName.rectTransform.sizeDelta;
		nameTextSize.x = txt_nameName.preferredWidth;
		txt_nameName.rectTransform.sizeDelta = nameTextSize;
		maxSalary = 100; //每次加100
		int newSalary = clerkDA.Salary + maxSalary;
		if (newSalary > clerkDA.MaxSalary) {
			// Example: Salary 450 and MaxSalary 500 give newSalary 550, so maxSalary becomes 100 -
			// 50 = 50.
			maxSalary -= newSalary - clerkDA.MaxSalary;
		}

		btn_confirm.interactable = false;
	}

	private void RefreshFeedback() {
		ClerkSalaryMoodVO sVO = GetClerkSalaryMoodVO();
		talkUI.SetTalkString(sVO.attitudeText);

		int mood = 0;
		// Predicted mood is the level mood, the salary-band mood for the previewed salary, and the
		// duty, tired and other moods, plus 20 for a manager. The total is clamped to 0–100.
		mood += configMgr.GetClerkLvInfoVO(clerkDA.lv).mood;
		mood += GetClerkSalaryMoodVO().mood;
		mood += clerkDA.moodDA.GetDutyMood();
		mood += clerkDA.moodDA.GetTiredMood();
		mood += clerkDA.moodDA.GetOtherMood();
		if(clerkDA.IsMgr) {
			mood += 20;
		}
		mood = UnityEngine.Mathf.Clamp(mood, 0, 100);

		ClerkMoodVO moodVO = GetClerkMoodVO(mood);
		icon_feedback.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("Image/Icon/" + moodVO.icon);
		// The matching mood entry's id is kept in feedBack.
		feedBack = moodVO.id;
	}

	/// <summary>
	/// Returns the first entry, in the dictionary's enumeration order, whose value is -1 or at
	/// least the given mood, so -1 acts as a catch-all. With bounds 30, 60, -1 in that order, mood
	/// 45 returns the 60 entry. Returns null if nothing matches.
	/// </summary>
	public ClerkMoodVO GetClerkMoodVO(int mood) {
		foreach (ClerkMoodVO vo in BaseSingle<ConfigManager>.GetInstance().clerkMoodDic.Values) {
			if(vo.value == -1) {
				return vo;
			}
			else if (mood <= vo.value) {
				return vo;
			}
		}
		return null;
	}

	private ClerkSalaryMoodVO GetClerkSalaryMoodVO() {
		var dic = BaseSingle<ConfigManager>.GetInstance().clerkSalaryMoodDic;
		// Previewed salary as a truncated percentage of DefaultSalary. For example, Salary 400
		// with a raise of 50 and DefaultSalary 300 gives 150.
		int precent = (int)((addSalary + clerkDA.Salary) * 1.0f / clerkDA.DefaultSalary * 100);
		// Selects by first match, like GetClerkMoodVO, with -1 as the catch-all bound.
		foreach (var vo in dic.Values) {
			if(vo.salaryBound == -1) {
				return vo;
			}
			else if(precent <= vo.salaryBound) {
				return vo;
			}
		}

		return null;
	}

	private void RefreshSalary() {
		float otherMutValue = 1;
		int otherAddValue = 0;
		// Store effects give a flat bonus and a multiplier for the raise, starting from the
		// neutral values 0 and 1.
		BaseSingle<StoreEffectExecuteManager>.GetInstance().Get员工日薪变化(clerkDA, ref otherAddValue, ref otherMutValue);
		// A raise of 50 with multiplier 1.2 and bonus 5 becomes (int)60 + 5 = 65.
		int newAddSalary = (int)(addSalary * otherMutValue) + otherAddValue;

		txt_salaryAfter.text = (clerkDA.Salary + newAddSalary) + "(+" + newAddSalary + ")";

		int npcBundle = GetActualCost(cost + newAddSalary);
		// The cost increase is the difference of two rounded totals, so it can differ by one from
		// the adjusted raise times the multiplier.
		txt_costAfter.text = npcBundle + "(+" + (npcBundle - GetActualCost(cost)) + ")";
		// The marker label shows the raw raise, while the salary and cost lines show the
		// effect-adjusted values.
		txt_count.text = "+" + addSalary;
		UnityEngine.Vector2 s = txt_count.rectTransform.sizeDelta;
		s.x = txt_count.preferredWidth;
		txt_count.rectTransform.sizeDelta = s;

		// Confirm depends on the adjusted raise, so a non-zero flat bonus enables it even when the
		// raw raise is 0.
		if(newAddSalary != 0) {
			btn_confirm.interactable = true;
		}
		else {
			btn_confirm.interactable = false;
		}
	}

	private int GetActualCost(int _cost) {
		float otherMutValue = 1;
		BaseSingle<StoreEffectExecuteManager>.GetInstance().Get人力成本变化(ref otherMutValue);
		// Applies the store's labour-cost multiplier, rounds to the nearest integer and floors the
		// result at 0.
		_cost = UnityEngine.Mathf.RoundToInt(_cost * otherMutValue);
		_cost = UnityEngine.Mathf.Max(_cost, 0);
		return _cost;
	}
}
