/*
 * Drives the story-mode tutorial: a chain of guide steps kept in GameManager.CurrGuideData, plus
 * one-time conversations and help tips. RegisterStoreGuide binds the novice and help-tip lists
 * from GameManager and must run before any method that reads them, and UnRegisterStoreGuide sets
 * them to null again. A step change reported by GuideEntity reaches OnGuideChangeHandle, which
 * either refreshes the guide view or calls CompleteGuide. CompleteGuide queues the done popup,
 * advances the step id and then either registers the next step and queues its tips through
 * ShowGuideTip or ends the tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
public class NoviceManager : BaseSingle<NoviceManager>
{
	private GameManager gameMgr;
	private GuideEntity guideEty;

	/// <summary>
	/// These are game pref keys. guideOpenBoxCount holds the unlockEmptyCase value of the latest
	/// guide step and starts at 1; guideOpenFrontCase is set when that value reaches 10.
	/// </summary>
	public static string guideOpenBoxCount = "guideOpenBoxCount";

	public static string guideOpenFrontCase = "guideOpenFrontCase";

	public int guideBuyCaseId;

	public int guideBuildCaseId;

	/// <summary>
	/// Bound to GameManager's lists by RegisterStoreGuide. They are null before that and after
	/// UnRegisterStoreGuide, so the methods that use them need a registered game.
	/// </summary>
	private List<int> noviceList;

	private List<int> helpTipsList;

	private List<int> helpTipsNewList;

	// Conversation ids named by the screen that opens them (convContent table).
	public enum NoviceConvFlag { 倉庫界面 = 8 }

	public NoviceManager ( ) : base ( )
	{
		// The entity's change event is how guide progress reaches OnGuideChangeHandle.
		this.guideEty = new GuideEntity ( );
		this.guideEty.OnChange.AddListener (this.OnGuideChangeHandle);
		this.gameMgr = BaseSingle<GameManager>.GetInstance ( );
	}

	/// <summary>
	/// Appends every configured help tip id to the saved list with no duplicate check, and adds
	/// none of them to HelpTipsNewList.
	/// </summary>
	public void AddAllHelpTip ( )
	{
		foreach (int key in BaseSingle<ConfigManager>.GetInstance ( ).helpTipsDic.Keys)
			this.gameMgr.HelpTipsList.Add (key);
	}

	public bool ShowNoviceConv (int nID, BaseVO vo)
	{
		// Returns false in free mode, when the passGuide pref exists, or when the id is already
		// done. IsDoneNovice records the id while checking, so each id passes only once, and it is
		// marked even before the conversation shows.
		if (this.gameMgr.GameMode == GameModeType.FreeMode || this.gameMgr.HasGamePrefs ("passGuide") || this.IsDoneNovice (nID))
			return false;
		new GameFunctionBufferEventData
		{
			buffName = "NoviceManager line:28",
			buffFun = (GameFunctionBufferExecuteDelegate)(fun => {
				ConversationUI.ShowConversationUI (vo, nID, (Dictionary<string, string>)null);
				// The static completion event is cleared on its first call so handlers from
				// earlier conversations cannot stack; fun is invoked after that.
				ConversationUI.OnTalkComplete.AddListener ((EventDispatcher<EventData>.EventDispatcherDelegate)(e => {
					ConversationUI.OnTalkComplete.RemoveAllListener ( );
					fun ( );
				}));
			})
		}.Send ( );
		return true;
	}

	public bool ShowNoviceConvSP (int nID)
	{
		// Special conversations are stored as negative ids, so SP 10 is recorded as -10 and cannot
		// collide with ordinary conversation 10 in the same list.
		if (this.gameMgr.GameMode == GameModeType.FreeMode || this.gameMgr.HasGamePrefs ("passGuide") || this.IsDoneNovice (-nID))
			return false;
		new GameFunctionBufferEventData
		{
			buffName = "NoviceManager line:54",
			buffFun = (GameFunctionBufferExecuteDelegate)(fun => {
				GuideTalkSPVO guideTalkSpvo = BaseSingle<ConfigManager>.GetInstance ( ).GetGuideTalkSPVO (nID);
				// Type 1 waits for the player to confirm before fun is invoked. Other types are
				// shown and fun is invoked at once.
				if (guideTalkSpvo.type == 1) {
					GuideTalkSPUI.ShowGuideTalkSPUI (guideTalkSpvo, false);
					GuideTalkSPUI.OnConfirm.AddListener ((EventDispatcher<EventData>.EventDispatcherDelegate)(e => {
						GuideTalkSPUI.OnConfirm.RemoveAllListener ( );
						fun ( );
					}));
				} else {
					GuideTalkSPUI.ShowGuideTalkSPUI (guideTalkSpvo, true);
					fun ( );
				}
			})
		}.Send ( );
		return true;
	}

	public bool ShowNoviceConv (int nID)
	{
		if (this.gameMgr.GameMode == GameModeType.FreeMode || this.gameMgr.HasGamePrefs ("passGuide") || this.IsDoneNovice (nID))
			return false;
		new GameFunctionBufferEventData
		{
			buffName = "NoviceManager line:48",
			buffFun = (GameFunctionBufferExecuteDelegate)(fun => {
				ConversationUI.ShowConversationUI ((BaseVO)null, nID, (Dictionary<string, string>)null);
				ConversationUI.OnTalkComplete.AddListener ((EventDispatcher<EventData>.EventDispatcherDelegate)(e => {
					ConversationUI.OnTalkComplete.RemoveAllListener ( );
					fun ( );
				}));
			})
		}.Send ( );
		return true;
	}

	public void ShowNoviceConv188 ( )
	{
		// HasDoneNovice only checks, so 188 is not marked until the condition below holds and
		// ShowNoviceConv records it.
		if (this.gameMgr.GameMode == GameModeType.FreeMode || this.gameMgr.HasGamePrefs ("passGuide") || this.HasDoneNovice (188))
			return;
		Dictionary<int, StorePropsInfoData> storePropsInfoDic = this.gameMgr.GetStorePropsInfoDic ( );
		bool flag = false;
		int num = 0;
		foreach (StorePropsInfoData storePropsInfoData in storePropsInfoDic.Values) {
			// The && chain increments num only for props that are both IsSign and IsSaleOut, and
			// the loop stops at the third such prop.
			if (storePropsInfoData.IsSign && storePropsInfoData.IsSaleOut && ++num >= 3) {
				flag = true;
				break;
			}
		}
		if (!flag)
			return;
		this.ShowNoviceConv (188);
	}

	public void InitGameGuide ( )
	{
		// A new game starts at guide step 1 with empty progress data and guideOpenBoxCount set to
		// 1.
		GuideData guideData = new GuideData ( );
		guideData.id = 1;
		guideData.dataDic = new Dictionary<string, int> ( );
		this.gameMgr.CurrGuideData = guideData;
		this.gameMgr.AddGamePrefs (NoviceManager.guideOpenBoxCount, 1);
	}

	public void CheckStoreGuideInNewDay ( )
	{
		// On a new day the current step is completed if it is already done; with no guide, nothing
		// happens.
		if (this.gameMgr.CurrGuideData == null || !this.gameMgr.CurrGuideData.IsGuideComplete ( ))
			return;
		this.CompleteGuide ( );
	}

	public void RegisterStoreGuide ( )
	{
		this.noviceList = this.gameMgr.NoviceList;
		this.helpTipsList = this.gameMgr.HelpTipsList;
		this.helpTipsNewList = this.gameMgr.HelpTipsNewList;
		if (this.gameMgr.CurrGuideData == null)
			return;
		// With no current guide only the lists are bound; otherwise GuideEntity starts tracking
		// the saved step.
		this.guideEty.RegisterGuideData (this.gameMgr.CurrGuideData);
	}

	public void UnRegisterStoreGuide ( )
	{
		this.noviceList = (List<int>)null;
		this.helpTipsList = (List<int>)null;
		this.helpTipsNewList = (List<int>)null;
		this.guideEty.UnRegisterGuideData ( );
	}

	public bool HasDoneNovice (int nID)
	{
		return this.noviceList.Contains (nID);
	}

	/// <summary>
	/// Works as check-and-mark: it returns false and records the id the first time, and true on
	/// every later call.
	/// </summary>
	public bool IsDoneNovice (int nID)
	{
		if (this.noviceList.Contains (nID))
			return true;
		this.noviceList.Add (nID);
		return false;
	}

	public List<int> GetHelpTips ( )
	{
		return this.helpTipsList;
	}

	public List<int> GetHelpTipsNewList ( )
	{
		return this.helpTipsNewList;
	}

	public void AddHelpTips (int id)
	{
		// An id already in the list is ignored, so there are no duplicate entries and no repeated
		// popup.
		if (this.helpTipsList.Contains (id))
			return;
		this.helpTipsList.Add (id);
		this.helpTipsNewList.Add (id);
		// A new id goes into both lists. The help tips popup then opens under the store UI unless
		// the DisableHelpTip pref exists.
		if (!this.gameMgr.HasGamePrefs ("DisableHelpTip"))
			new GameFunctionBufferEventData
			{
				buffName = "NoviceManager line:184",
				buffFun = (GameFunctionBufferExecuteDelegate)(fun => {
					BaseSingle<UIManager>.GetInstance ( ).ShowUI ("HelpTipsUI", (Transform)BaseSingle<MyStoreManager>.GetInstance ( ).storeUI.transfrom);
					HelpTipsUI.ShowHelpTipsNew ( );
					fun ( );
				})
			}.Send ( );
	}

	public bool RemoveHelpTips (int id)
	{
		// Removes the id from helpTipsList only and returns whether it was present.
		return this.helpTipsList.Remove (id);
	}

	private void OnGuideChangeHandle (EventData e)
	{
		// Each step change either completes the step or asks the view to refresh through
		// UPDATE_GUIDE_VIEW.
		if (this.gameMgr.CurrGuideData.IsGuideComplete ( ))
			this.CompleteGuide ( );
		else
			BaseSingle<EventManager>.GetInstance ( ).Send ("UPDATE_GUIDE_VIEW");
	}

	private void CompleteGuide ( )
	{
		// The queued steps capture gDA, so they act on this object even if CurrGuideData is
		// replaced later. The entity is unregistered first so the finished step is no longer
		// tracked.
		GuideData gDA = this.gameMgr.CurrGuideData;
		this.guideEty.UnRegisterGuideData ( );
		new GameFunctionBufferEventData
		{
			buffName = "NoviceManager line:88",
			buffFun = (GameFunctionBufferExecuteDelegate)(fun => {
				ShowTipGuideDoneUI.ShowShowTipGuideDoneUI (gDA.gVO);
				ShowTipGuideDoneUI.OnComplete.AddListener ((EventDispatcher<EventData>.EventDispatcherDelegate)(e2 => {
					ShowTipGuideDoneUI.OnComplete.RemoveAllListener ( );
					fun ( );
				}));
			})
		}.Send ( );
		new GameFunctionBufferEventData
		{
			buffName = "NoviceManager line:106",
			buffFun = (GameFunctionBufferExecuteDelegate)(fun => {
				// After the increment, a null gVO ends the tutorial: the data is cleaned up,
				// CurrGuideData is cleared, GUIDE_COMPLETE is sent and the game story starts.
				++gDA.id;
				if (gDA.gVO == null) {
					gDA.CleanUp ( );
					this.gameMgr.CurrGuideData = (GuideData)null;
					BaseSingle<EventManager>.GetInstance ( ).Send ("GUIDE_COMPLETE");
					BaseSingle<StoryManager>.GetInstance ( ).StartGameStory ( );
					this.gameMgr.AddGamePrefs ("NewGuideFloorTheme", 0);
					// The follow-up conversation, help tips and office openings happen only if SP
					// 10 was newly shown, so they run at most once.
					if (this.ShowNoviceConvSP (10)) {
						this.ShowNoviceConvSP (102);
						BaseSingle<NoviceManager>.GetInstance ( ).AddHelpTips (107);
						BaseSingle<NoviceManager>.GetInstance ( ).AddHelpTips (108);
						BaseSingle<OfficeManager>.GetInstance ( ).OpenStoreOffice (GameFunctionType.公关部);
						BaseSingle<OfficeManager>.GetInstance ( ).OpenStoreOffice (GameFunctionType.经理室);
					}
				} else {
					// Otherwise the progress data is cleared before the same object is registered
					// for the next step and its tips are queued.
					gDA.dataDic.Clear ( );
					this.guideEty.RegisterGuideData (gDA);
					this.ShowGuideTip ( );
				}
				fun ( );
			})
		}.Send ( );
	    // Adds an extra tip or conversation for guide ids 1, 2 and 6, using the id as read when
	    // this line runs.
	    switch (gDA.id)
	    {
	        case 1:
	            this.AddHelpTips(2);
	            break;
	        case 2:
	            this.ShowNoviceConvSP(3);
	            break;
	        case 6:
	            this.AddHelpTips(6);
	            break;
	    }
	}

	public void ShowGuideTip ( )
	{
		// Queues up to four steps in order: the pre-talk conversation if preTalk is not empty, the
		// tip picture unless guidePic is "-1", the case unlock unless unlockEmptyCase is -1, and
		// the GuideUI layer.
		GuideVO gvo = this.gameMgr.CurrGuideData.gVO;
		if (gvo.preTalk.Count > 0)
			new GameFunctionBufferEventData
			{
				buffName = "NoviceManager line:128",
				buffFun = (GameFunctionBufferExecuteDelegate)(fun => {
					ConversationUI.ShowConversationUI ((BaseVO)null, gvo.preTalk);
					ConversationUI.OnTalkComplete.AddListener ((EventDispatcher<EventData>.EventDispatcherDelegate)(e => {
						ConversationUI.OnTalkComplete.RemoveAllListener ( );
						fun ( );
					}));
				})
			}.Send ( );
		if (gvo.guidePic != "-1")
			new GameFunctionBufferEventData
			{
				buffName = "NoviceManager line:141",
				buffFun = (GameFunctionBufferExecuteDelegate)(fun => {
					ShowGuideTipsUI.ShowShowGuideTipsUI (gvo);
					ShowGuideTipsUI.OnComplete.AddListener ((EventDispatcher<EventData>.EventDispatcherDelegate)(e => {
						ShowGuideTipsUI.OnComplete.RemoveAllListener ( );
						fun ( );
					}));
				})
			}.Send ( );
		if (gvo.unlockEmptyCase != -1)
			new GameFunctionBufferEventData
			{
				buffName = "NoviceManager line:170",
				buffFun = (GameFunctionBufferExecuteDelegate)(fun => {
					// A value of 10 removes the box count pref and sets the store skin and front
					// case prefs. Any other value replaces the count, and the case view is
					// refreshed in both cases.
					if (gvo.unlockEmptyCase == 10) {
						this.gameMgr.RemoveGamePrefs (NoviceManager.guideOpenBoxCount);
						this.gameMgr.AddGamePrefs ("SetStoreSkin", 0);
						this.gameMgr.AddGamePrefs (NoviceManager.guideOpenFrontCase, 0);
					} else
						this.gameMgr.AddGamePrefs (NoviceManager.guideOpenBoxCount, gvo.unlockEmptyCase);
					BaseSingle<EventManager>.GetInstance ( ).Send ("REFRESH_STORE_CASE_VIEW");
					fun ( );
				})
			}.Send ( );
		new GameFunctionBufferEventData
		{
			buffName = "NoviceManager line:181",
			buffFun = (GameFunctionBufferExecuteDelegate)(fun => {
				BaseSingle<UIManager>.GetInstance ( ).ShowUI ("GuideUI", (Transform)UITools.PopLayer);
				fun ( );
			})
		}.Send ( );
		// Only at step 10, and only if SP 9 is newly shown, is help tip 106 added and the finance
		// office opened.
		if (gvo.id != 10 || !this.ShowNoviceConvSP (9))
			return;
		this.AddHelpTips (106);
		BaseSingle<OfficeManager>.GetInstance ( ).OpenStoreOffice (GameFunctionType.财务部);
	}
}
