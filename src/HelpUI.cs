/*
 * Paged help viewer. On show it loads the help tips that the novice manager lists, opens at the
 * first one still marked new and pauses the game, and it resumes the game on hide. Paging wraps in
 * both directions. Each rendered tip is removed from the shared new list, which is the list the
 * help button counts. Closing with the disable toggle on asks for confirmation first and then
 * stores DisableHelpTip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using System;

public class HelpUI : BaseCustomUI
{
	/// <summary>
	/// Created lazily so callers can subscribe before the view has ever been shown.
	/// </summary>
	private static EventDispatcher<EventData> onHideDispatcher;
	public static EventDispatcher<EventData> OnHide
	{
		get{
			if(onHideDispatcher == null){
				onHideDispatcher = new EventDispatcher<EventData>();
			}
			return onHideDispatcher;
		}
	}

	public const string DisableHelpTip = "DisableHelpTip";
	public const string UIName = "HelpUI";

	private Text txt_title;
	private Text txt_helpTitle;
	private Image img_helpGuide;
	private Text txt_helpText;
	private Toggle tog_disable;

	private Button btn_nextPage;
	private Button btn_prePage;
	private Button btn_confirm;

	private GameObject newObj;

	private int currIndex;

	private List<HelpTipsVO> dataList;
	
	public HelpUI (GameObject _assets) : base(_assets)
	{
	
	}

	protected override void InitUI ()
	{
		base.InitUI ();
		
		Transform panel = transfrom.Find("panel");
		txt_title = panel.Find("txt_title").GetComponent<Text>();
		txt_helpTitle = panel.Find("title").Find("txt_helpTitle").GetComponent<Text>();
		newObj = txt_helpTitle.transform.Find("ani_new").gameObject;
		img_helpGuide = panel.Find("img_helpGuide").GetComponent<Image>();
		txt_helpText = panel.Find("helpInfo").Find("txt_helpText").GetComponent<Text>();
		tog_disable = panel.Find("tog_disable").GetComponent<Toggle>();
		btn_confirm = panel.Find("btnCon").Find("btn_confirm").GetComponent<Button>();

		panel = panel.Find("pageCon");
		btn_nextPage = panel.Find("btn_nextPage").GetComponent<Button>();
		btn_prePage = panel.Find("btn_prePage").GetComponent<Button>();

		dataList = new List<HelpTipsVO>();
	}
	
	protected override void RenderUIText ()
	{
		base.RenderUIText ();
		
		tog_disable.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["15_3"];
		btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["15_4"];
	}
	
	public override void ShowUI()
	{
		base.ShowUI ();
		
		AddListener();
		
		// The toggle is reset on each show, so disabling help always takes a fresh choice.
		tog_disable.isOn = false;
		
		InitData();

		// Pauses the game with this view as the ui parameter, and HideUI sends the matching
		// PLAY_GAME.
		EventData data = new EventData("PAUSE_GAME");
			data.SetParameter("ui",this);
			data.Send();
			data.CleanUp();
	}
	
	public override void HideUI ()
	{
		base.HideUI ();
		
		RemoveListener();

		if(onHideDispatcher != null){
			// Listeners get a null payload and are then all removed, so a subscriber must register
			// again for the next hide.
			onHideDispatcher.Dispatcher(null);
			onHideDispatcher.RemoveAllListener();
		}

		EventData data = new EventData("PLAY_GAME");
			data.SetParameter("ui",this);
			data.Send();
			data.CleanUp();
	}
	
	
	protected override void AddListener ()
	{
		RemoveListener();

		btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
		btn_nextPage.onClick.AddListener(OnBtnNextPageClickHandle);
		btn_prePage.onClick.AddListener(OnBtnPrePageClickHandle);
	}
	
	protected override void RemoveListener ()
	{
		btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
		btn_nextPage.onClick.RemoveListener(OnBtnNextPageClickHandle);
		btn_prePage.onClick.RemoveListener(OnBtnPrePageClickHandle);
	}
	
	private void OnBtnConfirmClickHandle(){
		UITools.PlayBtnClickSFX();
		
		if(tog_disable.isOn){
			// The view is hidden while the dialog is up, and the callback shows it again whatever
			// the answer.
			gameObject.SetActive(false);
			DialogUI.ShowDialog(configMgr.gameTextDic["15_5"], (DialogUIResult obj) => {
				gameObject.SetActive(true);
				if(obj == DialogUIResult.Confirm){
					// The pref is stored and the view closed only on Confirm; any other answer
					// leaves the view open with the toggle still on.
					gameMgr.AddGamePrefs(DisableHelpTip, 0);
					uiMgr.HideUI(UIName);
					FeedbackUI.ShowHelpTip();
				}
			});
		}else{
			uiMgr.HideUI(UIName);
		}
	}

	private void OnBtnPrePageClickHandle(){
		UITools.PlayBtnClickSFX();

		// Wraps around: with 4 tips, going back from index 0 lands on 3.
		if(currIndex == 0){
			currIndex = dataList.Count - 1;
		}else{
			currIndex --;
		}
		RenderPanel();
	}
	
	private void OnBtnNextPageClickHandle(){
		UITools.PlayBtnClickSFX();

		// Wraps around: with 4 tips, going forward from index 3 lands on 0.
		if(currIndex == dataList.Count - 1){
			currIndex = 0;
		}else{
			currIndex ++;
		}
		RenderPanel();
	}

	private void InitData(){
		dataList.Clear();

		List<int> ids = noviceMgr.GetHelpTips();
		List<int> news = noviceMgr.GetHelpTipsNewList();

		// -1 means no new tip has been found yet, so only the first new id sets the start page.
		// For example, with ids [5,8,9] where 8 and 9 are new, the view starts at index 1.
		currIndex = -1;
		for(int i = 0; i < ids.Count; i ++){
			dataList.Add(configMgr.GetHelpTipsVO(ids[i]));
			if(currIndex == -1 && news.Contains(ids[i])){
				currIndex = i;
			}
		}

		// When no tip is new, the view opens at the first one.
		if(currIndex == -1){
			currIndex = 0;
		}

		RenderPanel();
	}

	private void RenderPanel(){
		HelpTipsVO hta = dataList[currIndex];

		txt_helpTitle.text = hta.title;
		// The title's rect is set to the text's preferred width so it fits the current title.
		Vector2 size = txt_helpTitle.rectTransform.sizeDelta;
		size.x = txt_helpTitle.preferredWidth;
		txt_helpTitle.rectTransform.sizeDelta = size;

		img_helpGuide.sprite = Resources.Load<Sprite>("Image/GuidePics/HelpGuide/" + hta.helpPic);
		txt_helpText.text = hta.helpText;
		
		txt_title.text = configMgr.gameTextDic["15_2"];
		// The page arrows and the "(n/total)" counter appear only with more than one tip, e.g.
		// "(2/5)" at index 1 of 5.
		if(dataList.Count > 1){
			btn_prePage.gameObject.SetActive(true);
			btn_nextPage.gameObject.SetActive(true);
			txt_title.text += "(" + (currIndex + 1) + "/" + dataList.Count + ")";
		}else{
			btn_prePage.gameObject.SetActive(false);
			btn_nextPage.gameObject.SetActive(false);
		}

		// Viewing a tip uses up its new flag: the id leaves the shared list, so the marker shows
		// only the first time and the button badge drops on its next update.
		List<int> news = noviceMgr.GetHelpTipsNewList();
		if(news.Contains(hta.id)){
			news.Remove(hta.id);
			newObj.SetActive(true);
		}else{
			newObj.SetActive(false);
		}

	}
}
