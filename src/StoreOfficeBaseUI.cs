/*
 * Base panel for an office screen that shows the manager for one job type and lets the player
 * appoint or dismiss that manager. InitUI caches child objects once. ShowUI borrows a pooled clerk
 * portrait and an option bar, then wires the set button and renders the manager info. HideUI hands
 * both pooled entities back and unwires the button. A pick from the manager list changes clerk
 * jobs, tells the office manager singleton, re-renders the info and calls the overridable
 * OnMgrChange so subclasses can refresh their own parts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public abstract class StoreOfficeBaseUI : BaseCustomUI
{
	protected GameObject managerCon;
	protected GameObject mgrOff;
	protected GameObject mgrOn;
	protected Button btn_set;

	private Transform clerkCon;
	protected ClerkImageUI clerkUI;
	
	protected TalkUI talkUI;

	private CommonOptionBarUI opBarUI;

	/// <summary>
	/// Name passed to UIManager.HideUI by the back button; subclasses assign it in InitUI.
	/// </summary>
	protected string panelName;
	/// <summary>
	/// Job type this office manages; it is the key for the manager lookup, the filter for the
	/// manager list, and, cast to int, the config id for titles and manager info.
	/// </summary>
	protected ClerkJobType mgrType;
	
	public StoreOfficeBaseUI( GameObject _assets,ClerkJobType type):base(_assets)
	{
		mgrType = type;
	}

	protected override void InitUI(){
		base.InitUI ();
		RectTransform mgrCon = GetComponentByChild<RectTransform> ("managerCon");
		managerCon = mgrCon.gameObject;
		mgrOff = mgrCon.Find ("mgrOff").gameObject;
		mgrOn = mgrCon.Find ("mgrOn").gameObject;
		btn_set = UIUtility.GetComponentByChild<Button> (mgrCon, "btn_set");
		talkUI = new TalkUI(mgrCon.Find ("TalkUI").gameObject);
		// The portrait container sits under mgrOn, so it is visible only while a manager is shown.
		clerkCon = mgrOn.transform.Find ("ClerkImageUI");
	}

	public override void ShowUI(){
		base.ShowUI ();
		// The portrait and the option bar are created on first show and recycled in HideUI, so
		// each show cycle holds one of each.
		if (clerkUI == null) {
			clerkUI = ClerkImageUI.GetNewEntity ();
			clerkUI.SetParent (clerkCon);
			clerkUI.transfrom.localScale = Vector3.one;
			clerkUI.transfrom.anchoredPosition = Vector2.zero;
			// Switching the portrait's animators to unscaled time keeps them moving when
			// Time.timeScale changes; the switch is queued on the main-thread runner instead of
			// being done inline.
			GameRunner.AddMainThreadRunner(()=>{foreach (Animator an in clerkUI.gameObject.GetComponentsInChildren<Animator>(true)) {
					an.updateMode = AnimatorUpdateMode.UnscaledTime;
				}});
		}
		if (opBarUI == null) {
			opBarUI = CommonOptionBarUI.GetNewEntity ();
			opBarUI.SetParent (transfrom);
			opBarUI.transfrom.SetAsLastSibling ();
			opBarUI.transfrom.anchoredPosition = Vector2.zero;
			opBarUI.transfrom.localScale = Vector3.one;
			opBarUI.SetBackHandle (OnBtnBackClickHandle);
		}
		// RenderMgrInfo writes into clerkUI, so it has to run after the portrait is created above.
		AddListener ();
		RenderMgrInfo ();
	}

	public override void HideUI(){
		base.HideUI ();
		if (clerkUI != null) {
			// The animators go back to Normal before the portrait returns to the pool, so a reused
			// entity does not keep the unscaled mode.
			foreach (Animator an in clerkUI.gameObject.GetComponentsInChildren<Animator>(true)) {
				an.updateMode = AnimatorUpdateMode.Normal;
			}
			UITools.RecoveryUIEntity (clerkUI);
			clerkUI = null;
		}
		if (opBarUI != null) {
			UITools.RecoveryUIEntity (opBarUI);
			opBarUI = null;
		}
		RemoveListener ();
	}

	protected override void AddListener(){
		// Removing first keeps repeated ShowUI calls from registering the handler twice. Because
		// the call is virtual, subclass overrides clear their own buttons here too.
		RemoveListener ();
		btn_set.onClick.AddListener (OnBtnSetClickHadle);
	}
	
	protected override void RemoveListener(){
		btn_set.onClick.RemoveListener (OnBtnSetClickHadle);
	}
	
	void	OnBtnBackClickHandle(){
		UITools.PlayBtnClickSFX ();
		BaseSingle<UIManager>.GetInstance().HideUI(this.panelName);
	}

	protected virtual void OnBtnSetClickHadle(){
		UITools.PlayBtnClickSFX ();
		StoreOfficeManagerListUI.Instance.ShowList (mgrType);
		// The selection handler takes one of three paths: the picked clerk already holds a manager
		// job and is dismissed, the pick replaces this office's current manager, or the pick fills
		// an empty post.
		StoreOfficeManagerListUI.Instance.OnSelect.AddListener((EventData e)=>{
			ClerkBaseListItemUI item = StoreOfficeManagerListUI.Instance.GetSelectItem() as ClerkBaseListItemUI;
			ClerkData da = item.clerkDA;
			if(da.IsMgr) {
				da.SetJob(0);
				RenderMgrInfo();
				OnMgrChange();
				BaseSingle<OfficeManager>.GetInstance().UnSetOfficeManagr(mgrType);
				ConversationUI.ShowConversationUI(da,155,null);
				StoreOfficeManagerListUI.Instance.HideList();
			}else{
				ClerkData oldMgr;
				// When a manager is replaced, the old one's job is set to 0 and the office manager
				// singleton is not called, because the post stays filled.
				if(BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(mgrType,out oldMgr)){
					//解除原管理员的职位
					StoreOfficeManagerListUI.Instance.HideList();
					oldMgr.SetJob(0);
					//任命新的管理员
					da.SetJob((int)mgrType);
					RenderMgrInfo();
					OnMgrChange();
					Dictionary<string,string> dic = new Dictionary<string, string> ();
					dic["[managerName]"] = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO((int)mgrType).name;
					ConversationUI.ShowConversationUI(da,154,dic);
				}else{
					//任命新的管理员
					da.SetJob((int)mgrType);
					StoreOfficeManagerListUI.Instance.HideList();
					RenderMgrInfo();
					OnMgrChange();
					BaseSingle<OfficeManager>.GetInstance().SetOfficeManagr(mgrType);
					Dictionary<string,string> dic = new Dictionary<string, string> ();
					dic["[managerName]"] = BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO((int)mgrType).name;
					ConversationUI.ShowConversationUI(da,154,dic);
				}
			}
		});
	}
	
	private void RenderMgrInfo(){
		// The manager block is shown only once a game pref exists whose key is the job type's name
		// plus "_mgr"; otherwise managerCon is hidden.
		if (BaseSingle<GameManager>.GetInstance ().HasGamePrefs (this.mgrType + "_mgr")) {
			this.managerCon.SetActive (true);
			ConfigManager configMgr = BaseSingle<ConfigManager> .GetInstance ();
			ClerkData mgr;
			string talkDesc="";
			talkDesc = "<color=#ffcc00>"+configMgr.GetGameTitleVO((int)this.mgrType).name+"</color>";
			ManagerInfoVO mgrVO = configMgr.GetManagerInfoVO((int)this.mgrType);
			if(BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(this.mgrType, out mgr)){
				mgrOn.SetActive(true);
				mgrOff.SetActive(false);
				clerkUI.SetData(mgr);
				if(mgr.HasMgrSkill()){
					ManagerSkillVO skillVO = configMgr.GetManagerSkillVO(mgr.mgrSkill);
					ManagerEffectValueData valueD = skillVO.effect.effectValue as ManagerEffectValueData;
					// A skill whose effect targets a different office type is drawn in grey; a
					// skill for this office is drawn in the highlight color.
					if(valueD.officeType!=this.mgrType){
						talkUI.SetTalkString("<color=#aaaaaa>"+skillVO.desc+"</color> ");
					}else{
						talkUI.SetTalkString(skillVO.desc);
					}
				}else{
					talkUI.SetTalkString(configMgr.gameTextDic["23_1"]);
				}
				talkDesc += "("+mgr.ColorName+")";
				talkDesc += "\n"+configMgr.gameTextDic["23_2"];
				// With a manager, each required ability is listed with the manager's actual value.
				// Without one, the else branch lists the required threshold after ">".
				foreach(ClerkAbilityType key in mgrVO.requireAbility.Keys){
					talkDesc += " "+(configMgr.GetClerkAbilityInfoVO((int)key).name)+" <color=#00ff00>"+mgr.GetAbility(key)+"</color>";
				}
				talkDesc += "\n"+configMgr.gameTextDic["23_3"];
				if(mgr.HasMgrSkill()){
					ManagerSkillVO skillVO = configMgr.GetManagerSkillVO(mgr.mgrSkill);
					ManagerEffectValueData valueD = skillVO.effect.effectValue as ManagerEffectValueData;
					if(valueD.officeType!=mgrType){
						talkDesc += "<color=#aaaaaa>"+skillVO.desc+"</color> ";
					}else{
						talkDesc += "<color=#ffcc00>"+skillVO.desc+"</color> ";
					}
				}else{
					talkDesc += "<color=#aaaaaa>"+configMgr.gameTextDic["23_1"]+"</color> ";
				}
				talkDesc += "\n<color=#00ff00>"+mgrVO.talkDesc+"</color> ";
			}else{
				mgrOn.SetActive(false);
				mgrOff.SetActive(true);
				talkDesc += "<color=#aaaaaa>"+configMgr.gameTextDic["23_4"]+"</color>";
				talkDesc += "\n" + configMgr.gameTextDic["23_5"];
				foreach(ClerkAbilityType key in mgrVO.requireAbility.Keys){
					talkDesc += " "+(configMgr.GetClerkAbilityInfoVO((int)key).name)+">"+(mgrVO.requireAbility[key]);
				}
				talkDesc += "\n<color=#aaaaaa>"+mgrVO.talkDesc+"</color> ";
			}

			talkUI.SetTalkString(talkDesc,20,25);
		} else {
			this.managerCon.SetActive (false);
		}

	}

	protected virtual void OnMgrChange(){
		ClerkData mgr;
		if (BaseSingle<ClerkManager>.GetInstance ().TryGetStoreMgr (this.mgrType, out mgr)) {
			foreach(ClerkData clerkData in BaseSingle<GameManager>.GetInstance().GetClerkDic().Values){
				// Every non-manager clerk whose entryDay is smaller than the manager's gets 8
				// through AddOtherMood. For example, with a manager at entryDay 10, a clerk at
				// entryDay 3 is affected and a clerk at entryDay 12 is not.
				if(!clerkData.IsMgr&&clerkData.entryDay<mgr.entryDay){
					clerkData.moodDA.AddOtherMood(8);
					clerkData.RefreshMood();
				}
			}
		}
	}
}
