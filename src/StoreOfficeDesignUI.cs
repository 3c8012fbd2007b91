/*
 * Design office panel. On top of the base manager view it drives the design, case-modify and
 * product-list buttons. The design button's state depends on whether a ClerkJobType.首席设计师 is
 * appointed and whether OfficeManager holds a running design. RenderPanel runs again on show,
 * after a manager change and after a new design is confirmed. While a design runs, a conversation
 * appears in place of the manager list, so the manager cannot be changed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeDesignUI : StoreOfficeBaseUI {
	public const string UIName = "StoreOfficeDesignUI";

	private Text txt_department;
	private Button btn_design;
	private Button btn_modCase;
	private Button btn_productList;

	public StoreOfficeDesignUI( GameObject _assets):base(_assets, ClerkJobType.首席设计师){
	}
	
	protected override void InitUI(){
		base.InitUI ();
		txt_department = transfrom.Find ("txt_department").GetComponent<Text> ();
		RectTransform btnCon = GetComponentByChild<RectTransform> ("btnCon");
		btn_design = UIUtility.GetComponentByChild<Button> (btnCon, "btn_design");
		btn_modCase = UIUtility.GetComponentByChild<Button> (btnCon, "btn_modCase");
		btn_productList = UIUtility.GetComponentByChild<Button> (btnCon, "btn_productList");
		// Lets the base back button hide this panel by name.
		panelName = UIName;
	}

	protected override void RenderUIText(){
		base.RenderUIText ();
		this.txt_department.text = configMgr.gameTextDic ["23_6"];
		this.btn_design.transform.Find ("txt_title").GetComponent<Text> ().text = configMgr.gameTextDic ["23_7"];
		this.btn_design.transform.Find ("state_normal").Find ("bottom").Find ("txt_desc").GetComponent<Text> ().text = configMgr.gameTextDic ["23_10"];
		this.btn_design.transform.Find ("state_noManager").Find ("bottom").Find ("txt_desc").GetComponent<Text> ().text = configMgr.gameTextDic ["23_11"];
		this.btn_design.transform.Find ("state_designing").Find ("bottom").Find ("txt_desc").GetComponent<Text> ().text = configMgr.gameTextDic ["23_12"];
		this.btn_modCase.transform.Find ("txt_title").GetComponent<Text> ().text = configMgr.gameTextDic ["23_8"];
		this.btn_modCase.transform.Find ("state_noManager").Find ("bottom").Find ("txt_desc").GetComponent<Text> ().text = configMgr.gameTextDic ["23_11"];
		this.btn_productList.transform.Find ("txt_title").GetComponent<Text> ().text = configMgr.gameTextDic ["23_9"];
	}

	public override void ShowUI(){
		// base.ShowUI has already wired the listeners and rendered the manager info; RenderPanel
		// then sets the button states.
		base.ShowUI ();
		RenderPanel ();
		BaseSingle<OfficeManager>.GetInstance().CheckGetNewGuideCaseBlueprint ();
	}

	public override void HideUI(){
		base.HideUI ();
	}
	
	protected override void AddListener(){
		// The base AddListener first calls the virtual RemoveListener, which clears these three
		// buttons too, so repeated shows do not stack handlers.
		base.AddListener ();
		btn_design.onClick.AddListener (OnBtnDesignClickHadle);
		btn_modCase.onClick.AddListener (OnBtnModCaseClickHadle);
		btn_productList.onClick.AddListener (OnBtnProductListClickHadle);

	}
	
	protected override void RemoveListener(){
		base.RemoveListener ();
		btn_design.onClick.RemoveListener (OnBtnDesignClickHadle);
		btn_modCase.onClick.RemoveListener (OnBtnModCaseClickHadle);
		btn_productList.onClick.RemoveListener (OnBtnProductListClickHadle);
	}

	//设计方案
	void OnBtnDesignClickHadle(){
		UITools.PlayBtnClickSFX ();
		ClerkData mgr;
		if(BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(this.mgrType, out mgr)){
			StoreOfficeDesignData caseData = BaseSingle<OfficeManager>.GetInstance ().CurrDesignData;
			// With no running design, the design screen opens and the panel re-renders when the
			// design is confirmed. Otherwise the remaining days are shown.
			if (caseData == null) {
				ClerkDesignUI.ShowClerkDesignUI();
				ClerkDesignUI.OnConfirm.AddListener((EventData e)=>{
					RenderPanel();
				});
			} else {
				Dictionary<string, string> stringDic = new Dictionary<string, string>();
				int totalCostTime = (24*60*60) * caseData.CostDay;
				// The finish time is the design's end rounded up to the next whole day, plus 6
				// hours. For example, with StartTime 90000 and CostDay 2, the end is 262800. Since
				// 262800 % 86400 = 3600, the code adds 86400 - 3600 + 21600 = 104400, giving
				// 367200. At GamePassTime 100000 that leaves 267200 / 86400 = 3 days by integer
				// division.
				int showDay = (caseData.StartTime + totalCostTime + ((24*60*60) - (caseData.StartTime + totalCostTime)%(24*60*60) + (6*60*60)) - BaseSingle<GameManager>.GetInstance().GamePassTime)/(24*60*60);
				// The shown count never drops below 1, even when integer division gives 0.
				showDay = Mathf.Max(1,showDay);
				stringDic["[designCostDay]"] = ((showDay)).ToString();
				ConversationUI.ShowConversationUI(null,160,stringDic);
			}
		}
	}

	//修改方案
	void OnBtnModCaseClickHadle(){
		UITools.PlayBtnClickSFX ();	
		BaseSingle<UIManager>.GetInstance().ShowUI("CaseReformSelectUI");
	}

	void OnBtnProductListClickHadle(){
		UITools.PlayBtnClickSFX ();	
		StoreOfficeProductListUI.Instance.ShowList ();
	}

	void RenderPanel(){
		ClerkData mgr;
		if (BaseSingle<ClerkManager>.GetInstance ().TryGetStoreMgr (this.mgrType, out mgr)) {
			StoreOfficeDesignData caseData = BaseSingle<OfficeManager>.GetInstance ().CurrDesignData;
			if (caseData == null) {
				btn_design.transform.Find("state_normal").gameObject.SetActive(true);
				btn_design.transform.Find("state_noManager").gameObject.SetActive(false);
				btn_design.transform.Find("state_designing").gameObject.SetActive(false);
				btn_design.interactable = true;
			}else{
				btn_design.transform.Find("state_normal").gameObject.SetActive(false);
				btn_design.transform.Find("state_noManager").gameObject.SetActive(false);
				btn_design.transform.Find("state_designing").gameObject.SetActive(true);
				btn_design.interactable = true;
				Image fillImg = UIUtility.GetComponentByChild<Image> (UIUtility.GetComponentByChild<RectTransform> (btn_design.transform.Find("state_designing"),"sld_time"),"img_progress");
				int totalPassTime = 24*60*60 * caseData.CostDay;
				int nextFlashTime = (24*60*60) - (caseData.StartTime + 24*60*60 * caseData.CostDay)%(24*60*60) + (6*60*60);
				// Progress is the elapsed time over the same start-to-finish span used for the day
				// count. With the numbers above, the span is 172800 + 104400 = 277200, and 10000
				// elapsed gives about 0.036.
				fillImg.fillAmount = ((float)(BaseSingle<GameManager>.GetInstance().GamePassTime - caseData.StartTime))/((totalPassTime + nextFlashTime));
			}
		} else {
			// Without a manager, the design button shows its no-manager state and is disabled.
			btn_design.transform.Find("state_normal").gameObject.SetActive(false);
			btn_design.transform.Find("state_noManager").gameObject.SetActive(true);
			btn_design.transform.Find("state_designing").gameObject.SetActive(false);
			btn_design.interactable = false;
		}
		btn_modCase.transform.Find("state_nomal").gameObject.SetActive(true);
        btn_modCase.transform.Find("state_noManager").gameObject.SetActive(false);
		btn_modCase.interactable = true;
	}
	
	protected override void OnBtnSetClickHadle(){
		StoreOfficeDesignData caseData = BaseSingle<OfficeManager>.GetInstance ().CurrDesignData;
		// While a design runs, the manager cannot be changed; a conversation naming the current
		// manager is shown in place of the list.
		if (caseData != null) {
			ClerkData mgr;
			BaseSingle<ClerkManager>.GetInstance ().TryGetStoreMgr (this.mgrType, out mgr);
			Dictionary<string,string> dic = new Dictionary<string, string> ();
			dic["[managerName]"] = mgr.name;
			ConversationUI.ShowConversationUI(null,161,dic);
		} else {
			base.OnBtnSetClickHadle ();
		}
	}

	protected override void OnMgrChange ()
	{
		// A manager change alters the design button's state, so the panel is re-rendered after the
		// base mood update.
		base.OnMgrChange ();
		RenderPanel ();
	}

}
