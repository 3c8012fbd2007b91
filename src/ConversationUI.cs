/*
 * Shows a modal NPC dialog that types out lines one character at a time, or lists options that the
 * player confirms with two clicks. The static ShowConversationUI methods open the panel through
 * UIManager and fill the speaker header with SetData. They then start either a configured
 * conversation by id or a plain list of lines. The single mask click handler calls whatever
 * clickFun holds, which alternates between finishing the current line and moving to the next. When
 * the lines run out, the entry's first next id chains another conversation, raises
 * OnChooseTalkComplete, or hides the panel and raises OnTalkComplete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



/// <summary>
/// 对话框
/// </summary>
public class ConversationUI : BaseCustomUI{
	
	public const string UIName = "ConversationUI";

	/// <summary>
	/// Assigned only in InitUI. The static show methods use it right after UIManager.ShowUI, so
	/// that call must already have initialized the panel.
	/// </summary>
	private static ConversationUI Instance;

	/// <summary>
	/// Raised with an "id" parameter that holds a negative next id. The panel stays open, and the
	/// listener decides what follows.
	/// </summary>
	private static EventDispatcher<EventData> onChooseTalkCompleteDispatcher;
	public static EventDispatcher<EventData> OnChooseTalkComplete{

		get{

			if(onChooseTalkCompleteDispatcher == null){

				onChooseTalkCompleteDispatcher = new EventDispatcher<EventData>();
			}

			return onChooseTalkCompleteDispatcher;
		}
	}

	private static EventDispatcher<EventData> onTalkCompleteDispatcher;
	public static EventDispatcher<EventData> OnTalkComplete{

		get{

			if(onTalkCompleteDispatcher == null){

				onTalkCompleteDispatcher = new EventDispatcher<EventData>();
			}

			return onTalkCompleteDispatcher;
		}
	}

	/// <summary>
	/// Fired at the end of HideUI and then cleared, so each listener runs for one hide only.
	/// </summary>
	private static EventDispatcher<EventData> onHideDispatcher;
	public static EventDispatcher<EventData> OnHide{

		get{

			if(onHideDispatcher == null){

				onHideDispatcher = new EventDispatcher<EventData>();
			}

			return onHideDispatcher;
		}
	}
	
	/// <summary>
	/// 显示指定文本的对话框
	/// </summary>
	public static void ShowConversationUI(BaseVO npcDA, int ccID, Dictionary<string, string> replaceStr = null){

		BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);

		Instance.SetData(npcDA);

		// Assigned before InitConversation because type-1 lines are substituted from it while they
		// are loaded.
		Instance.replaceStr = replaceStr;

		Instance.InitConversation(ccID);
	}
	
	/// <summary>
	/// 显示指定文本的对话框
	/// </summary>
	public static void ShowConversationUI(BaseVO npcDA, List<string> talkList){
		
		BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
		
		Instance.SetData(npcDA);

		Instance.SetTalkContent(talkList);
	}

	private Text txt_content;
	private Text txt_next;
	private Text txt_name;
	private Text txt_title;
	private Image img_icon;
	private GameObject aniCat;
	private Button btn;
	private RectTransform optionCon;
	private List<ConversationItemUI> opItemList;
	private ConversationItemUI selectItem;
	private List<string> talkList;

	private GameRunner runner;
	private int strIndex;
	private string currStr;
	private float strInterval;

	private MusicManager musicMgr;
	private AudioSource sfx;
	
	public ConversationUI(GameObject _assets) : base(_assets) {

	}
	
	protected override void InitUI(){
		
		base.InitUI();

		// Clicks on the mask button drive the dialog through OnBtnClickHandle.
		btn = GetComponentByChild<Button>("UI_mask");

		RectTransform content = GetComponentByChild<RectTransform>("content");
		txt_content = UIUtility.GetComponentByChild<Text>(content, "txt_content");
		txt_next = UIUtility.GetComponentByChild<Text>(content, "txt_next");
		txt_name = UIUtility.GetComponentByChild<Text>(content, "txt_name");
		txt_title = UIUtility.GetComponentByChild<Text>(content, "txt_title");
		img_icon = UIUtility.GetComponentByChild<Image>(content, "img_icon");

		// The animated cat is instantiated once and kept; only the parameterless SetData switches
		// it on.
		aniCat = MonoBehaviour.Instantiate(Resources.Load<GameObject>("UI/aniCatBoss"));
		aniCat.transform.SetParent(content.Find("aniCat"));
		(aniCat.transform as RectTransform).anchoredPosition = Vector2.zero;
		(aniCat.transform as RectTransform).localScale = Vector3.one;

		optionCon = UIUtility.GetComponentByChild<RectTransform>(content, "optionCon");

		clerkCon = content.Find("ClerkImageUI");

		opItemList = new List<ConversationItemUI>();
		
		// The runner calls OnRunnerHnalde while started. SetNextTalkString starts it and
		// ShowAllStr stops it.
		runner = new GameRunner(OnRunnerHnalde);

		musicMgr = BaseSingle<MusicManager>.GetInstance();
		// Looping typing sound. It plays while a line is typed out and stops once the line is
		// fully shown.
		sfx = musicMgr.GetSoundEffect("sfx_shortDu");
		sfx.loop = true;
		sfx.Stop();

		MusicManager.OnSoundEffectVolumeChange.AddListener( (e)=>{
			sfx.volume = musicMgr.SoundEffectVolume;
		} );

		Instance = this;
	}

	protected override void RenderUIText(){
		
		base.RenderUIText();

		transfrom.Find("txt_title").GetComponent<Text>().text = configMgr.gameTextDic["25_30"];
	}
	
	public override void ShowUI(){
		
		base.ShowUI();

		AddListener();

		// Announces that the dialog is open, passing the panel as the "ui" parameter. HideUI sends
		// the matching PLAY_GAME event.
		EventData e = new EventData("PAUSE_GAME");
		e.SetParameter("ui", this);
		e.Send();
		e.CleanUp();
	}
	
	public override void HideUI(){
		
		base.HideUI();
		
		RemoveListener();

		// Reset so the next opening starts without the previous entry or substitution table.
		ccVO = null;

		replaceStr = null;

		if(clerkUI != null){

			// The clerk portrait created by SetData goes back to the shared pool instead of being
			// destroyed.
			UITools.RecoveryUIEntity(clerkUI);

			clerkUI = null;
		}

		EventData e = new EventData("PLAY_GAME");
		e.SetParameter("ui", this);
		e.Send();
		e.CleanUp();

		if(onHideDispatcher != null){

			onHideDispatcher.Dispatcher(null);

			onHideDispatcher.RemoveAllListener();
		}
	}
	
	
	protected override void AddListener(){
		
		RemoveListener();

		btn.onClick.AddListener(OnBtnClickHandle);
	}
	
	protected override void RemoveListener(){

		btn.onClick.RemoveListener(OnBtnClickHandle);
	}

	private void OnBtnClickHandle(){

		// clickFun is null while options are shown, so mask clicks do nothing until an option is
		// confirmed.
		if(clickFun != null){
			
			clickFun();
		}
	}

	public void SetData(BaseVO vo){

		// Hidden up front so that only the fallback branch below shows the cat. The clerk branches
		// hide img_icon themselves.
		aniCat.SetActive(false);
		
		// The checks run in this order and the first match wins. Null or any other type falls
		// through to the cat secretary header.
		if(vo is VisitorVO){

			SetData(vo as VisitorVO);
		}
		else if(vo is StoreVisitorInfoData){

			SetData(vo as StoreVisitorInfoData);
		}
		else if(vo is SupplierVO){
			
			SetData(vo as SupplierVO);
		}
		else if(vo is SceneNpcVO){

			SetData(vo as SceneNpcVO);
		}
		else if(vo is CaseSupplierVO){
			
			SetData(vo as CaseSupplierVO);
		}
		else if(vo is ClerkData){

			SetData(vo as ClerkData);
		}
		else if(vo is ClerkSPInfoVO){
			
			SetData(vo as ClerkSPInfoVO);
		}else{
			//猫秘书
			SetData();
		}
	}

	private void SetData(VisitorVO vVO){
		
		img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + vVO.icon);

		txt_name.text = vVO.ColorName;

		img_icon.SetNativeSize();

		img_icon.gameObject.SetActive(true);

		txt_title.text = "顾客";
	}

	public void SetData(StoreVisitorInfoData sviDA){

		img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + sviDA.vVO.icon);
		
		txt_name.text = sviDA.vVO.ColorName;
		
		img_icon.SetNativeSize();
		
		img_icon.gameObject.SetActive(true);
		
		txt_title.text = "顾客";
	}
		
	private void SetData(SupplierVO supplVO){
		
		img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + supplVO.icon);
			
		img_icon.SetNativeSize();

		img_icon.gameObject.SetActive(true);

		txt_name.text = supplVO.npcName;
		
		txt_title.text = supplVO.name;
	}
	
		
	private void SetData(SceneNpcVO npcVO){
		
		img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + npcVO.icon);
			
		txt_name.text = npcVO.npcName;

		img_icon.SetNativeSize();

		img_icon.gameObject.SetActive(true);

		txt_title.text = npcVO.name;
	}

	public void SetData(CaseSupplierVO csVO){
		
		img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + csVO.icon);
		
		txt_name.text = csVO.npcName;
		
		img_icon.gameObject.SetActive(true);
		
		img_icon.SetNativeSize();
		
		txt_title.text = csVO.name;
	}

	private ClerkImageUI clerkUI;
	private Transform clerkCon;
	private void SetData(ClerkData cDA){
		
		// A clerk is drawn with a pooled ClerkImageUI under clerkCon instead of a sprite. It is
		// held in clerkUI until HideUI recycles it.
		clerkUI = ClerkImageUI.GetNewEntity();

		clerkUI.transfrom.SetParent(clerkCon);

		clerkUI.transfrom.localScale = Vector3.one;
		
		clerkUI.transfrom.anchoredPosition = Vector2.zero;
		
		clerkUI.SetData(cDA);
		
		clerkUI.StopAnima();
		
		img_icon.gameObject.SetActive(false);
		
		txt_name.text = cDA.name;
		
		txt_title.text = "";
	}
		
	private void SetData(ClerkSPInfoVO cVO){
		
		clerkUI = ClerkImageUI.GetNewEntity();

		clerkUI.transfrom.SetParent(clerkCon);

		clerkUI.transfrom.localScale = Vector3.one;
		
		clerkUI.transfrom.anchoredPosition = Vector2.zero;
		
		clerkUI.SetData(cVO);
		
		clerkUI.StopAnima();
		
		img_icon.gameObject.SetActive(false);
		
		txt_name.text = cVO.name;
		
		txt_title.text = "";
	}

	private void SetData(){

		aniCat.SetActive(true);
		
		img_icon.gameObject.SetActive(false);
		
		txt_name.text = "喵秘书";
		
		txt_title.text = "";
	}

	private ConvContentVO ccVO;
	private Dictionary<string, string> replaceStr;

	public void InitConversation(int ccID){

		// Type 1 entries are talk lines shown in turn. Any other type is treated as an option
		// list.
		ccVO = configMgr.GetConvContentVO(ccID);

		if(ccVO.type == 1){
			
			InitConversationType1();
		}
		else{
			
			InitConversationType2();
		}
	}

	private void InitConversationType1(){
		
		foreach(ConversationItemUI op in opItemList){
			
			op.HideUI();
		}
		
		optionCon.gameObject.SetActive(false);

		// Copied because SetNextTalkString removes lines as it shows them.
		talkList = new List<string>(ccVO.GetRandomConvContent());

		if(replaceStr != null){

			string str;
			for(int i = 0; i < talkList.Count; i++){

				str = talkList[i];

				// Every key is replaced in every line. With a table mapping "{a}" to "cat", the
				// line "Hi {a}" becomes "Hi cat".
				foreach(string key in replaceStr.Keys){

					str = str.Replace(key, replaceStr[key]);
				}

				talkList[i] = str;
			}
		}

		SetNextTalkString();
	}
	
	private void InitConversationType2(){
		
		txt_content.text = "";
		
		txt_next.gameObject.SetActive(false);

		// No line is typed here, so mask clicks are disabled and the dialog waits on the option
		// rows.
		clickFun = null;
		
		optionCon.gameObject.SetActive(true);
		
		List<string> txtList = ccVO.optionList;
		
		int index = 0;
		ConversationItemUI item;
		for(int i = 0; i < txtList.Count; i++){
			
			// Rows are reused by position. A new row is created only when this entry has more
			// options than any earlier one, and each new row gets its select listener once.
			if(i >= opItemList.Count){

				item = ConversationItemUI.GetNewEntity();
				item.SetParent(optionCon);
				AddConversationItemSelectListener(item);
				opItemList.Add(item);	
			}
			else{

				item = opItemList[i];
			}
			
			item.SetContent(txtList[i]);

			// index equals i here. It is the slot that the confirm step reads from ccVO.nextList.
			item.index = index;
			
			item.ShowUI();

			item.SetSelect(false);
			
			index += 1;
		}
		
		// Rows left over from a longer earlier option list are hidden, not destroyed.
		for(int i = index; i < opItemList.Count; i++){
			
			opItemList[i].HideUI();
		}

		// Cleared so that the first click on any row only selects it.
		selectItem = null;
	}
	
	private void AddConversationItemSelectListener(ConversationItemUI item){

		item.OnSelect.AddListener(delegate(EventData eData) {

			// A click on a different row moves the highlight. A second click on the row that is
			// already highlighted confirms it.
			if(selectItem != item){

				if(selectItem != null){

					selectItem.SetSelect(false);
				}

				selectItem = item;

				if(selectItem != null){

					selectItem.SetSelect(true);
				}
			}
			else{

				// A positive id opens that conversation. A negative id raises OnChooseTalkComplete
				// if that dispatcher exists. Anything else, including a negative id with no
				// dispatcher yet, hides the panel and raises OnTalkComplete.
				int nextID = ccVO.nextList[selectItem.index];

				if(nextID > 0){

					InitConversation(nextID);	
				}
				else if(nextID < 0 && onChooseTalkCompleteDispatcher != null){
					
					EventData e = new EventData();
					
					e.SetParameter("id", nextID);
					
					onChooseTalkCompleteDispatcher.Dispatcher(e);
					
					e.CleanUp();
				}
				else{

					BaseSingle<UIManager>.GetInstance().HideUI(UIName);

					if(onTalkCompleteDispatcher != null){
						
						onTalkCompleteDispatcher.Dispatcher(null);
					}
				}
			}
		});
	}
	
	private void SetTalkContent(List<string> list){

		// No entry is loaded, so when the lines run out SetNextTalkString takes the plain
		// hide-and-complete branch.
		ccVO = null;

		foreach(ConversationItemUI op in opItemList){
			
			op.HideUI();
		}
		
		optionCon.gameObject.SetActive(false);
		
		talkList = new List<string>(list);
		
		SetNextTalkString();
	}
	
	private void SetNextTalkString(){

		// Takes the first remaining line and starts typing it. From now on a click completes the
		// line at once through ShowAllStr.
		if(talkList.Count > 0){

			currStr = talkList[0];

			talkList.RemoveAt(0);
			
			strIndex = 0;
			
			runner.Start();
			
			clickFun = ShowAllStr;

			txt_content.text = "";

			txt_next.gameObject.SetActive(false);

			if(musicMgr.IsPlaySoundEffect){

				sfx.Play();
			}
		}
		else{

			// Type-1 entries continue from the first slot of nextList. They follow the same
			// positive, negative and other rule as a confirmed option.
			if(ccVO != null){

				if(ccVO.nextList[0] > 0){

					InitConversation(ccVO.nextList[0]);
				}
				else if(ccVO.nextList[0] < 0 && onChooseTalkCompleteDispatcher != null){
					
					EventData e = new EventData();
					
					e.SetParameter("id", ccVO.nextList[0]);
					
					onChooseTalkCompleteDispatcher.Dispatcher(e);
					
					e.CleanUp();
				}
				else{

					BaseSingle<UIManager>.GetInstance().HideUI(UIName);

					if(onTalkCompleteDispatcher != null){
						
						onTalkCompleteDispatcher.Dispatcher(null);
					}
				}
			}
			else{

				BaseSingle<UIManager>.GetInstance().HideUI(UIName);

				if(onTalkCompleteDispatcher != null){
					
					onTalkCompleteDispatcher.Dispatcher(null);
				}
			}
		}
	}
	
	/// <summary>
	/// 显示对话框中的所有内容
	/// </summary>
	private void ShowAllStr(){
		
		txt_content.text = currStr;
		
		runner.Stop();
		
		// From here the next mask click moves on to the following line.
		clickFun = SetNextTalkString;

		txt_next.gameObject.SetActive(true);

		sfx.Stop();
	}

	private Action clickFun;
	/// <summary>
	/// Reveals one more character every 0.02 seconds of unscaled time, so Time.timeScale does not
	/// slow it. A 50-character line takes about one second.
	/// </summary>
	private void OnRunnerHnalde(float t){
		
		strInterval -= Time.unscaledDeltaTime;
		
		if(strInterval <= 0){

			strInterval = .02f;
			
			// strIndex counts the characters shown. The first tick shows one character, and an
			// empty or one-character line is completed at once.
			strIndex += 1;

			
			if(strIndex >= currStr.Length){
				
				ShowAllStr();
			}
			else{

				// At a '<' the index skips ahead until two '>' have passed. A rich-text pair such
				// as <b>hi</b> therefore appears in one step, and no half tag is ever shown.
				if(currStr.Substring(strIndex, 1) == "<"){

					int count = 2;
					while(count > 0){

						if(currStr.Substring(strIndex, 1) == ">"){
							
							count -= 1;
						}
						
						strIndex += 1;
						
						if(strIndex >= currStr.Length){
							
							ShowAllStr();
							
							return;
						}
					}
				}

				string str = currStr.Substring(0, strIndex);

				txt_content.text = str;
			}
		}
	}
}
