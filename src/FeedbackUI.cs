/*
 * Feedback popup with three tabs (feedback info, quests and help), each backed by its own
 * sub-panel object. The static Show methods open the popup through UIManager, then use the static
 * Instance set in InitUI to render data or switch tabs. While open, it pauses the game and listens
 * to questUI so the quest badge tracks completions. The confirm button plays an exit animation,
 * hides the popup after half a second and raises OnHide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class FeedbackUI : BaseCustomUI {

	private static FeedbackUI Instance;
	/// <summary>
	/// Created lazily by OnHide and left null when nothing has read it; HideUIWithAnima checks for
	/// null before raising it.
	/// </summary>
	private static EventDispatcher<EventData> OnHideDispatcher;
	public static EventDispatcher<EventData> OnHide{
		get {
			if (OnHideDispatcher == null)
			{
				OnHideDispatcher = new EventDispatcher<EventData>();
			}
			return OnHideDispatcher;
		}
	}

	public const string UIName = "FeedbackUI";
	/// <summary>
	/// Instance is assigned in InitUI, so this depends on UIManager having initialized the popup
	/// before the render call.
	/// </summary>
	public static void ShowSettlementInfo(){
		BaseSingle<UIManager>.GetInstance().ShowUI(UIName,UITools.PopLayer);
		Instance.RenderSettlementInfo();
	}
	public static void ShowTodayInfo(){
		BaseSingle<UIManager>.GetInstance().ShowUI(UIName,UITools.PopLayer);
		Instance.RenderTodayInfo();
	}

	public static void ShowHelpTip()
	{
		BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
		// Switches to the help tab after opening; ShowUI otherwise selects the feedback tab.
		Instance.SetMode(3);
	}

	private Animator animator;

	private Button btn_confirm;

	private FeedbackInfoUI infoUI;
	private FeedbackQuestUI questUI;
	private FeedbackHelpUI helpUI;

	private Text txt_title;
	private Button btn_feedback;
	private Button btn_quest;
	private Button btn_help;

	private Text txt_quest;

	public FeedbackUI(GameObject _assets) : base(_assets){

	}

    protected override void InitUI(){
		base.InitUI();

		animator = gameObject.GetComponent<Animator>();

		RectTransform panel = GetComponentByChild<RectTransform>("Panel");
		txt_title = panel.Find("txt_title").GetComponent<Text>();
		btn_confirm = UIUtility.GetComponentByChild<Button>(panel,"btn_confirm");
		btn_feedback = UIUtility.GetComponentByChild<Button>(panel,"btn_feedback");
		btn_help = UIUtility.GetComponentByChild<Button>(panel,"btn_help");
		btn_quest = UIUtility.GetComponentByChild<Button>(panel,"btn_quest");
		// The count text sits under a redDot object, and RefreshQuestDot toggles that parent.
		txt_quest = btn_quest.transform.Find("redDot").Find("txt_num").GetComponent<Text>();

		// All three sub-panels start hidden; SetMode decides which one is shown.
		infoUI = new FeedbackInfoUI((panel.Find("panel_feedback")).gameObject);
		infoUI.HideUI();
		helpUI = new FeedbackHelpUI(panel.Find("panel_help").gameObject);
		helpUI.HideUI();
		questUI = new FeedbackQuestUI(panel.Find("panel_quest").gameObject);
		questUI.HideUI();

		// Set last, after the sub-panels exist, because the static Show methods reach them through
		// Instance.
		Instance = this;
	}

	protected override void RenderUIText(){
		base.RenderUIText();

		txt_title.text = configMgr.gameTextDic["12_1"];
		btn_feedback.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["12_2"];
		btn_help.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["12_3"];
		btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_13"];
		btn_quest.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["12_21"];
	}

	public override void ShowUI()
	{
		base.ShowUI();

		AddListener();

		SetMode(1);

		// Re-enabled because the confirm handler hides it when the popup closes.
		btn_confirm.gameObject.SetActive(true);

		animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/FeedbackUI_In");

		// The help tab is offered only when the novice manager has help tips.
		if(BaseSingle<NoviceManager>.GetInstance().GetHelpTips().Count > 0)
        {
			btn_help.gameObject.SetActive(true);
		}
		else
        {
			btn_help.gameObject.SetActive(false);
		}

		// Pause request that carries this popup; HideUI sends the matching PLAY_GAME event.
		EventData eda = new EventData("PAUSE_GAME");
		eda.SetParameter("ui" , this);
		eda.Send();
		eda.CleanUp();
	}
	public override void HideUI()
	{
		base.HideUI();

		RemoveListener();

		EventData eda = new EventData("PLAY_GAME");
		eda.SetParameter("ui" , this);
		eda.Send();
		eda.CleanUp();
	}

	protected override void AddListener(){
		// Removing first keeps repeated ShowUI calls from registering each handler twice.
		RemoveListener();
		btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
		btn_feedback.onClick.AddListener(OnBtnFeedBackClickHandle);
		btn_help.onClick.AddListener(OnBtnHelpClickHandle);
		btn_quest.onClick.AddListener(OnBtnQuestClickHandle);

		// Lets a quest success inside questUI update the badge count here.
		questUI.OnQuestChange.AddListener(OnQuestChangeHandle);
	}
	protected override void RemoveListener(){
		btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
		btn_feedback.onClick.RemoveListener(OnBtnFeedBackClickHandle);
		btn_help.onClick.RemoveListener(OnBtnHelpClickHandle);
		btn_quest.onClick.RemoveListener(OnBtnQuestClickHandle);

		questUI.OnQuestChange.RemoveListener(OnQuestChangeHandle);
	}

	private void OnBtnHelpClickHandle()
	{
		UITools.PlayBtnClickSFX();

		// Clicking the tab that is already active does nothing; the feedback and quest tabs use
		// the same guard.
		if (mode != 3)
		{
			SetMode(3);
		}
	}

	private void OnQuestChangeHandle(EventData e){
		RefreshQuestDot();
	}
	
	private void OnBtnFeedBackClickHandle(){
		UITools.PlayBtnClickSFX();
		if(mode != 1){
			SetMode(1);
		}
	}
	private void OnBtnQuestClickHandle(){
		UITools.PlayBtnClickSFX();
		if(mode != 2){
			SetMode(2);
		}
	}
	private void OnBtnConfirmClickHandle(){
		UITools.PlayBtnClickSFX();
		// The button and sub-panels are hidden first, so nothing can be clicked during the exit
		// animation.
		btn_confirm.gameObject.SetActive(false);
		infoUI.HideUI();
		questUI.HideUI();
		helpUI.HideUI();

		animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/FeedbackUI_Out");
		GameRunner.CurrMainRunner.StartCoroutine(HideUIWithAnima());
	}

	private IEnumerator HideUIWithAnima(){
		// Realtime wait, so it elapses even while the game is paused; this gives the exit
		// animation half a second before the popup is hidden.
		yield return new WaitForSecondsRealtime(0.5f);
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		if(OnHideDispatcher != null){
			OnHideDispatcher.Dispatcher(null);
		}
	}

	/// <summary>
	/// Active tab: 1 is feedback, 2 is quests, 3 is help.
	/// </summary>
	private int mode;
	/// <summary>
	/// The selected tab's label turns white, its select image is enabled and it moves to x 270,
	/// while the other tabs stay at 278 with gray labels. The matching sub-panel is then shown and
	/// the other two are hidden. Any other value only stores mode.
	/// </summary>
	private void SetMode(int i){
		mode = i;
		if(mode == 1){
			UIUtility.GetComponentByChild<Text>(btn_feedback.transform,"Text").color = new Color(1,1,1);
			UIUtility.GetComponentByChild<Image>(btn_feedback.transform,"select").enabled = true;

			UIUtility.GetComponentByChild<Text>(btn_help.transform,"Text").color = Color.gray;
			UIUtility.GetComponentByChild<Image>(btn_help.transform,"select").enabled = false;

			UIUtility.GetComponentByChild<Text>(btn_quest.transform,"Text").color = Color.gray;
			UIUtility.GetComponentByChild<Image>(btn_quest.transform,"select").enabled = false;

			(btn_feedback.transform as RectTransform).anchoredPosition = new Vector2(270,370);
			(btn_quest.transform as RectTransform).anchoredPosition = new Vector2(278,270);
			(btn_help.transform as RectTransform).anchoredPosition = new Vector2(278,170);

			infoUI.ShowUI();
			helpUI.HideUI();
			questUI.HideUI();
		}else if(mode == 2){
			UIUtility.GetComponentByChild<Text>(btn_quest.transform,"Text").color = new Color(1,1,1);
			UIUtility.GetComponentByChild<Image>(btn_quest.transform,"select").enabled = true;

			UIUtility.GetComponentByChild<Text>(btn_feedback.transform,"Text").color = Color.gray;
			UIUtility.GetComponentByChild<Image>(btn_feedback.transform,"select").enabled = false;

			UIUtility.GetComponentByChild<Text>(btn_help.transform,"Text").color = Color.gray;
			UIUtility.GetComponentByChild<Image>(btn_help.transform,"select").enabled = false;

			(btn_feedback.transform as RectTransform).anchoredPosition = new Vector2(278,370);
			(btn_quest.transform as RectTransform).anchoredPosition = new Vector2(270,270);
			(btn_help.transform as RectTransform).anchoredPosition = new Vector2(278,170);

			questUI.ShowUI();
			infoUI.HideUI();
			helpUI.HideUI();
		}
		else if(mode == 3)
		{
			UIUtility.GetComponentByChild<Text>(btn_feedback.transform, "Text").color = Color.gray;
			UIUtility.GetComponentByChild<Image>(btn_feedback.transform, "select").enabled = false;

			UIUtility.GetComponentByChild<Text>(btn_help.transform, "Text").color = new Color(1, 1, 1);
			UIUtility.GetComponentByChild<Image>(btn_help.transform, "select").enabled = true;

			UIUtility.GetComponentByChild<Text>(btn_quest.transform, "Text").color = Color.gray;
			UIUtility.GetComponentByChild<Image>(btn_quest.transform, "select").enabled = false;

			(btn_feedback.transform as RectTransform).anchoredPosition = new Vector2(278, 370);
			(btn_quest.transform as RectTransform).anchoredPosition = new Vector2(278, 270);
			(btn_help.transform as RectTransform).anchoredPosition = new Vector2(270, 170);

			infoUI.HideUI();
			helpUI.ShowUI();
			questUI.HideUI();
		}
	}
	/// <summary>
	/// Quest rows are rendered on every open so that questCount is current before the badge is
	/// refreshed.
	/// </summary>
	private void RenderSettlementInfo(){
		infoUI.RenderSettlementInfo();
		questUI.RenderData();
		RefreshQuestDot();
	}
	private void RenderTodayInfo(){
		infoUI.RenderTodayInfo();
		questUI.RenderData();
		RefreshQuestDot();
	}

	/// <summary>
	/// The badge shows the count only while it is above zero, for example "2" for two quests; at
	/// zero the whole red dot is hidden.
	/// </summary>
	private void RefreshQuestDot(){
		if(questUI.questCount>0){
			txt_quest.transform.parent.gameObject.SetActive(true);
			txt_quest.text = ""+questUI.questCount;
		}else{
			txt_quest.transform.parent.gameObject.SetActive(false);
		}
	}
}
