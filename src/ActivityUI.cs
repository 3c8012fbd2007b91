/*
 * Runs a street panel with three parts: a rate-and-claim block, a list of scratch-card items built
 * from config, and a paid seasonal item that launches a fight mini game. InitUI finds the child
 * widgets, builds one hidden ScratchCardItemUI per config entry and creates a GameRunner wired to
 * RunnerHandle. ShowUI attaches listeners and re-renders, and HideUI detaches them and hides every
 * item. The rate-and-claim state lives in two prefs, global "evaluate" and game
 * "getEvaluateReward", which RenderAward reads to pick the visible button. BaseStreetUI broadcasts
 * show and hide events carrying the panel and moves the dialog arrow.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class ActivityUI : BaseStreetUI
{
	#region interface

	public const string UIName = "ActivityUI";

	private RectTransform m_panelTr;//面板

	private Button btn_eval;
	private Button btn_reward;
	private Transform itemCon;
	private Text txt_title;
	private Text txt_1;
	private Text txt_2;
	private Text txt_3;
	private ActivityItemUI1 activityItem1;

	public ActivityUI (GameObject _assets) : base (_assets)
	{

	}

	protected override void InitUI ()
	{
		base.InitUI ();

		m_panelTr = GetComponentByChild<RectTransform> ("panel");
		// img_arrow is the base-class field that SetDialogArrow moves, so it must be assigned here
		// before any arrow positioning.
		img_arrow = UIUtility.GetComponentByChild<RectTransform> (m_panelTr, "img_arrow");

		txt_title = m_panelTr.Find ("txt_title").GetComponent<Text> ();

		Transform trans = m_panelTr.Find ("evalCon");
		btn_eval = trans.Find ("btn_eval").GetComponent<Button> ();
		btn_reward = trans.Find ("btn_reward").GetComponent<Button> ();
		txt_1 = trans.Find ("txt_1").GetComponent<Text> ();
		txt_2 = trans.Find ("txt_2").GetComponent<Text> ();

		trans = m_panelTr.Find ("scratchCon");
		itemCon = trans.Find ("scrView").Find ("itemCon");

		txt_3 = trans.Find ("title").Find ("txt_3").GetComponent<Text> ();

		activityItem1 = new ActivityItemUI1 (itemCon.Find ("ActivityItemUI1").gameObject);

		itemList = new List<ScratchCardItemUI> ();

		// RenderItem needs itemCon found and itemList created first; it creates every item hidden
		// and leaves visibility to RenderPanel.
		RenderItem ();

		// RunnerHandle is this runner's callback; RenderPanel stops the runner each time it
		// renders.
		runner = new GameRunner (RunnerHandle, 10f);
	}

	protected override void RenderUIText ()
	{
		txt_title.text = configMgr.gameTextDic ["29_1"];
		txt_1.text = configMgr.gameTextDic ["29_2"];
		txt_2.text = configMgr.gameTextDic ["29_3"];
		txt_3.text = configMgr.gameTextDic ["29_4"];
		btn_eval.transform.Find ("Text").GetComponent<Text> ().text = configMgr.gameTextDic ["29_5"];
		btn_reward.transform.Find ("Text").GetComponent<Text> ().text = configMgr.gameTextDic ["29_6"];
	}

	public override void ShowUI ()
	{
		base.ShowUI ();
		// AddListener removes before adding, so calling ShowUI again does not register the
		// handlers twice.
		AddListener ();

		RenderPanel ();

		// The ticket item appears only while IsNewYear holds and Has元宵门票 returns false; otherwise
		// it is hidden.
		if (BaseSingle<ActivityManager>.GetInstance ().IsNewYear && !BaseSingle<ActivityManager>.GetInstance ().Has元宵门票 ()) {
			activityItem1.ShowUI ();
		} else {
			activityItem1.HideUI ();
		}
	}

	public override void HideUI ()
	{
		base.HideUI ();
		RemoveListener ();
		// Every scratch item is hidden regardless of its condition, so the next RenderPanel starts
		// from an all-hidden list.
		foreach (var item in itemList) {
			item.HideUI ();
		}
		activityItem1.HideUI ();
	}

	#region event

	protected override void AddListener ()
	{
		RemoveListener ();
		btn_eval.onClick.AddListener (OnBtnEvalClickHandle);
		btn_reward.onClick.AddListener (OnBtnRewardClickHandle);
		eventMgr.AddListener (EventConst.EVALUATE_CONFIRM, OnEvaluateCompleteHandle);
	}

	protected override void RemoveListener ()
	{
		btn_eval.onClick.RemoveListener (OnBtnEvalClickHandle);
		btn_reward.onClick.RemoveListener (OnBtnRewardClickHandle);
		eventMgr.RemoveListener (EventConst.EVALUATE_CONFIRM, OnEvaluateCompleteHandle);
	}

	/// <summary>
	/// 评论成功的回调
	/// </summary>
	void OnEvaluateCompleteHandle(EventData eda){
		// The event path and the direct click both write the same "evaluate" pref; RenderAward
		// only tests whether it exists, so the stored 0 is not read.
		BaseSingle<GlobalDataManager>.GetInstance ().AddGlobalPrefs ("evaluate", 0);
		RenderAward ();
	}

	///评价
	void OnBtnEvalClickHandle ()
	{
        Application.OpenURL ("https://www.taptap.com/app/YOUR_APP_ID");
		// The pref is set right after the external page is opened, without any result from it, so
		// the reward button shows at once.
		BaseSingle<GlobalDataManager>.GetInstance ().AddGlobalPrefs ("evaluate", 0);
		RenderAward ();
	}

	///领取评价奖励
	void OnBtnRewardClickHandle ()
	{
		// The claim flag is written before the clerk is added, so RenderAward disables the button
		// even when TryAddSpClerk returns null.
		BaseSingle<GameManager>.GetInstance ().AddGamePrefs ("getEvaluateReward", 0);
		ClerkData clerkDA  = BaseSingle<ClerkManager>.GetInstance ().TryAddSpClerk (21);
		if (clerkDA != null) {
			ShowTipEffUI.ShowNewClerk (clerkDA);
			// When it fires, the handler clears all OnConfirm listeners, itself included, so the
			// conversation opens once.
			ShowTipEffUI.OnConfirm.AddListener ((e)=>{
				ShowTipEffUI.OnConfirm.RemoveAllListener();
				ConversationUI.ShowConversationUI(clerkDA,101);
			});
		}
		RenderAward ();
	}

	/// <summary>
	/// 显示面板的状态
	/// </summary>
	void RenderPanel(){		
		runner.Stop ();
		LoadUI.HideLoadingUI ();
		foreach (var item in itemList) {
			// Condition 0 is always shown and condition 1 only while IsXmas; items with any other
			// value stay hidden.
			if (item.scVO.condition == 0) {
				item.ShowUI ();
				item.RefreshState ();
			} else if (item.scVO.condition == 1) {
				if (BaseSingle<ActivityManager>.GetInstance ().IsXmas) {
					item.ShowUI ();
					item.RefreshState ();
				}
			}
		}

		RenderAward ();
	}

	/// <summary>
	/// 黄金评说领取情况
	/// </summary>
	void RenderAward ()
	{
		// Three states: no "evaluate" pref shows the rate button; the pref without
		// "getEvaluateReward" shows an enabled claim button; both prefs show it disabled.
		if (BaseSingle<GlobalDataManager>.GetInstance ().HasGlobalPrefs ("evaluate")) {
			btn_eval.gameObject.SetActive (false);
			btn_reward.gameObject.SetActive (true);
			if (BaseSingle<GameManager>.GetInstance ().HasGamePrefs ("getEvaluateReward")) {
				btn_reward.interactable = false;
			} else {
				btn_reward.interactable = true;
			}
		} else {
			btn_eval.gameObject.SetActive (true);
			btn_reward.gameObject.SetActive (false);
		}
	}

	void RenderItem ()
	{
		foreach (var item in configMgr.scratchCardDic.Values) {
			var obj = ScratchCardItemUI.GetNewEntity ();
			obj.HideUI ();
			obj.SetParent (itemCon);
			obj.SetData (item);
			AddItemListener (obj);
			itemList.Add (obj);
		}
	}

	/// <summary>
	/// The click charges scVO.cost in 铜钱, rolls the item's drop list and takes the first entry,
	/// then hides this panel and opens ScratchCardUI with it. On completion it closes the card,
	/// adds the product, and defers restoring the panel to a buffered event.
	/// </summary>
	protected void AddItemListener(ScratchCardItemUI item)
	{
		item.OnClick.AddListener ((e) => {
			var scVO = item.scVO;
			BaseSingle<GameManager>.GetInstance().CostStoreCurrency(StoreCurrencyType.铜钱,scVO.cost);
			var objVO = configMgr.GetStationDropListVO(scVO.dropID);
			var dppDA = GameFormulaUtility.Get随机掉落物品(objVO,1,1);
			var list = dppDA.GetDropList();
			// Only the first entry of the rolled drop list is shown and awarded.
			var spDA = list[0];

			// The whole panel is disabled while the card is scratched and is re-enabled only
			// inside the buffered callback.
			gameObject.SetActive(false);
			ScratchCardUI.ShowScratchCardUI(spDA);
			ScratchCardUI.OnComplete.AddListener((e2)=>{
				// Clearing the listeners first stops this completion handler from firing again
				// when a later card is opened.
				ScratchCardUI.OnComplete.RemoveAllListener();
				BaseSingle<UIManager>.GetInstance().HideUI("ScratchCardUI");
				BaseSingle<GameManager>.GetInstance().AddStoreProductAndShowTip(spDA);
				new GameFunctionBufferEventData(){
					buffFun = (fun)=>{
						gameObject.SetActive(true);
						// dppDA is cleaned up only after spDA, taken from its list, has been
						// awarded and the panel restored.
						dppDA.CleanUp();
						foreach (var item1 in itemList)
						{
							item1.RefreshState();
						}
						// Calling fun hands control back to the buffered event once the panel is
						// restored and every item is refreshed.
						fun();
					},
					buffName = ""
				}.Send();
			});
		});
	}

	#endregion

	List<ScratchCardItemUI> itemList;

	GameRunner runner;

	/// <summary>
	/// Sets the three GameConst real-date fields to -1, re-renders the panel (which stops this
	/// runner), then sets isGetTime.
	/// </summary>
	void RunnerHandle (float t)
	{
		GameConst.realYear = -1;
		GameConst.realMonth = -1;
		GameConst.realDay = -1;
		RenderPanel ();
		isGetTime = true;
	}

	private const int times = 5;

	int checkCount = times;

	bool isGetTime;
    #endregion
}

/// <summary>
/// Activity item1.
/// </summary>
public class ActivityItemUI1 : BaseUI
{
	Text txt_price;
	Button btn_get;

	/// <summary>
	/// One value drives the price label, the affordability check and the charge.
	/// </summary>
	int cost = 250;

	public ActivityItemUI1 (GameObject _assets) : base (_assets)
	{
	}

	protected override void InitUI ()
	{
		base.InitUI ();
		txt_price = GetComponentByChild<Text> ("txt_price");
		btn_get = GetComponentByChild<Button> ("btn_get");
	}

	/// <summary>
	/// 抢到元宵门票后不再显示
	/// </summary>
	public override void ShowUI ()
	{
		base.ShowUI ();
		AddListener ();
		txt_price.text = cost + "";
		// The button is enabled only when HasStoreCurrency reports the player can pay cost.
		if (BaseSingle<GameManager>.GetInstance ().HasStoreCurrency (StoreCurrencyType.铜钱, cost)) {
			btn_get.interactable = true;
		} else {
			btn_get.interactable = false;
		}
	}

	public override void HideUI ()
	{
		base.HideUI ();
		RemoveListener ();
	}

	#region event

	protected override void AddListener ()
	{
		RemoveListener ();
		btn_get.onClick.AddListener (OnBtnGetClickHandle);
	}

	protected override void RemoveListener ()
	{
		btn_get.onClick.RemoveListener (OnBtnGetClickHandle);
	}

	void OnBtnGetClickHandle ()
	{
		// The fee is charged before the game; on failure the handler only re-checks whether
		// another try is affordable.
		BaseSingle<GameManager>.GetInstance ().CostStoreCurrency (StoreCurrencyType.铜钱, cost);
		var ui = BaseMiniGameUI.ShowMiniGame(MiniGameType.打架);
		// The right-hand NPC is replaced on the fetched level data before InitGame receives it.
		var msDA = MiniGameLevelDataUtility.GetMiniGameType3Data(3);
		msDA.npcDA_right = BaseSingle<ConfigManager>.GetInstance().GetSceneNpcVO(999);
		ui.InitGame(msDA);
		// Success hides this item, shows the reward, then on confirm closes ActivityUI and plays
		// conversation 199, recording "YXHD" when the talk ends; failure shows the fail popup and
		// refreshes the button.
		ui.OnComplete.AddListener((e2)=>{
			if(e2.res == ResultType.Success){
				HideUI();
				ShowTaskSuccess.ShowReward("抢到元宵门票");
				ShowTaskSuccess.OnConfirm.AddListener((e)=>{
					ShowTaskSuccess.OnConfirm.RemoveAllListener();
					BaseSingle<UIManager>.GetInstance().HideUI("ActivityUI");
					ConversationUI.ShowConversationUI(null,199);
					ConversationUI.OnTalkComplete.AddListener((e3)=>{
						ConversationUI.OnTalkComplete.RemoveAllListener();
						// "YXHD" stores the current day number from GetCurrDay.
						BaseSingle<GameManager>.GetInstance().AddGamePrefs("YXHD",BaseSingle<GameManager>.GetInstance().GetCurrDay());
					});
				});
			}else{
				ShowTaskFail.ShowShowTaskFail();
				ShowTaskFail.OnConfirm.AddListener((e)=>{
					ShowTaskFail.OnConfirm.RemoveAllListener();
				});

				if (BaseSingle<GameManager>.GetInstance ().HasStoreCurrency (StoreCurrencyType.铜钱, cost)) {
					btn_get.interactable = true;
				} else {
					btn_get.interactable = false;
				}
			}
		});
		// StartGame runs after the OnComplete listener is attached, so the result is not missed.
		ui.StartGame();
	}
	#endregion
}


public class BaseStreetUI : BaseCustomUI 
{
	protected RectTransform img_arrow;
	protected int posIndex;

	public BaseStreetUI (GameObject _assets) : base (_assets)
	{
	}

	public override void ShowUI ()
	{
		base.ShowUI ();
		// Show announces the panel after base.ShowUI, while HideUI announces before base.HideUI;
		// each event is cleaned up right after Send.
		var evD = new EventData (EventConst.SHOW_STREET_PANEL);
		evD.SetParameter ("ui", this);
		evD.Send ();
		evD.CleanUp ();
	}

	public override void HideUI ()
	{
		var evD = new EventData (EventConst.HIDE_STREET_PANEL);
		evD.SetParameter ("ui", this);
		evD.Send ();
		evD.CleanUp ();
		base.HideUI ();
	}

	public void SetDialogArrow(int pos){
		posIndex = pos;
		// Positions 0 to 3 move the arrow to x = -219, -90, 65 or 200 at y = -10;
		// SetDialogArrow(2) gives (65, -10). Other values are stored in posIndex but leave the
		// arrow in place.
		switch (pos) {
		case 0:
			(img_arrow.transform as RectTransform).anchoredPosition = new Vector2 (-219, -10);
			break;
		case 1:
			(img_arrow.transform as RectTransform).anchoredPosition = new Vector2 (-90, -10);
			break;
		case 2:
			(img_arrow.transform as RectTransform).anchoredPosition = new Vector2 (65, -10);
			break;
		case 3:
			(img_arrow.transform as RectTransform).anchoredPosition = new Vector2 (200, -10);
			break;
		default:
			break;
		}
	}
}
