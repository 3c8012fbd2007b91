/*
 * Lists dead clerks in pages of 16 with grey, frozen portraits, and shows a tip when there are
 * none. ShowUI computes the page count from GameManager's dead clerk list and renders page 1. The
 * page buttons wrap around and call SetCurrPage, which fills pooled item views by index and hides
 * the ones left over. Each item borrows a clerk portrait while shown and returns it when hidden,
 * so an item has to be shown before SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoreOfficeClerkDeadUI:BaseCustomUI {
	public const string UIName = "StoreOfficeClerkDeadUI";

	private Text txt_department;
	private RectTransform itemCon;
	private Text txt_tip;

	private CommonPageUI pageUI;

	private CommonOptionBarUI opBarUI;

	/// <summary>
	/// Pool of item views reused across pages. It only grows; unused entries are hidden, not
	/// removed.
	/// </summary>
	private List<StoreOfficeClerkDeadItemUI> itemList;

	private int currPage;
	private int totalPage;
	private int pageCount = 16;
	
	public StoreOfficeClerkDeadUI( GameObject _assets):base(_assets)
	{
	}

	protected override void InitUI(){
		base.InitUI ();
		txt_department = GetComponentByChild<Text> ("txt_department");
		txt_tip = GetComponentByChild<Text> ("txt_tip");
		itemCon = transfrom.Find ("itemCon") as RectTransform;
		itemList = new List<StoreOfficeClerkDeadItemUI> ();
		pageUI = new CommonPageUI(transfrom.Find ("CommonPageUI").gameObject);
	}

	public override void ShowUI(){
		base.ShowUI ();
		AddListener ();
		if (opBarUI == null) {
			opBarUI = CommonOptionBarUI.GetNewEntity ();
			opBarUI.SetParent (transfrom);
			opBarUI.transfrom.SetAsLastSibling ();
			opBarUI.transfrom.anchoredPosition = Vector2.zero;
			opBarUI.transfrom.localScale = Vector3.one;
			opBarUI.SetBackHandle (OnBtnBackClickHandle);
		}
		// With no dead clerks, only the tip is shown and every pooled item is hidden.
		if (BaseSingle<GameManager>.GetInstance ().GetDeadClerkList ().Count <= 0) {
			txt_tip.gameObject.SetActive(true);
			pageUI.HideUI();
			foreach(StoreOfficeClerkDeadItemUI item in itemList){
				item.HideUI();
			}
		} else {
			txt_tip.gameObject.SetActive(false);
			pageUI.ShowUI();
			// The page count rounds up: 17 dead clerks give 17/16 = 1.06, so 2 pages.
			totalPage = Mathf.CeilToInt((float)BaseSingle<GameManager>.GetInstance().GetDeadClerkList().Count/pageCount);
			SetCurrPage (1);
		}

	}
	
	public override void HideUI(){
		base.HideUI ();
		RemoveListener ();
		if (opBarUI != null) {
			UITools.RecoveryUIEntity (opBarUI);
			opBarUI = null;
		}
	}

	protected override void AddListener(){
		RemoveListener ();
		pageUI.btn_nextPage.onClick.AddListener (OnBtnNextPageClickHandle);
		pageUI.btn_prePage.onClick.AddListener (OnBtnPrePageClickHandle);
	}
	
	protected override void RemoveListener(){
		pageUI.btn_nextPage.onClick.RemoveListener (OnBtnNextPageClickHandle);
		pageUI.btn_prePage.onClick.RemoveListener (OnBtnPrePageClickHandle);
	}

	void OnBtnNextPageClickHandle () {
		UITools.PlayBtnClickSFX ();
		// Going past the last page wraps to page 1; the previous button wraps from page 1 to the
		// last page.
		if (currPage < totalPage) {
			SetCurrPage (++currPage);
		} else {
			SetCurrPage (1);
		}
	}
	
	void OnBtnPrePageClickHandle () {
		UITools.PlayBtnClickSFX ();
		if (currPage > 1) {
			SetCurrPage (--currPage);
		} else {
			SetCurrPage (totalPage);
		}
	}
	
	void OnBtnBackClickHandle(){
		UITools.PlayBtnClickSFX ();
		BaseSingle<UIManager>.GetInstance ().HideUI (UIName);
	}

	void  SetCurrPage(int p){
		List<ClerkData> deadClerk = BaseSingle<GameManager>.GetInstance ().GetDeadClerkList ();
		currPage = p;
		// Page p starts at index (p-1)*16. With 17 clerks, page 2 starts at 16 and shows one item
		// before the loop breaks.
		int startIndex = (currPage - 1) * pageCount;
		startIndex = Mathf.Max (startIndex, 0);
		ClerkData da;
		int itemIndex = 0;
		for(int i=0;i<pageCount;i++){
			if(deadClerk.Count<=(i+startIndex))
				break;
			da = deadClerk[i+startIndex];
			StoreOfficeClerkDeadItemUI item = GetItem(itemIndex);
			// ShowUI has to run before SetData, because it creates the portrait that SetData
			// writes to.
			item.ShowUI();
			item.SetData(da);
			itemIndex++;
		}
		// Items beyond this page's count stay in the pool but are hidden, which also recycles
		// their portraits.
		for(int i=itemIndex;i<itemList.Count;i++){
			itemList[i].HideUI ();
		}
		// The page buttons appear only when there is more than one page.
		if (totalPage > 1) {
			pageUI.btn_prePage.gameObject.SetActive(true);
			pageUI.btn_nextPage.gameObject.SetActive(true);
			pageUI.btn_prePage.interactable=true;
			pageUI.btn_nextPage.interactable=true;
		}else{
			pageUI.btn_prePage.gameObject.SetActive(false);
			pageUI.btn_nextPage.gameObject.SetActive(false);
		}
		pageUI.txt_page.text = "("+currPage+"/"+totalPage+")";
	}

	StoreOfficeClerkDeadItemUI GetItem(int index){
		StoreOfficeClerkDeadItemUI item;
		// An index past the end of the pool creates a new pooled entity under itemCon. SetCurrPage
		// asks for indices in order, so the list grows one at a time.
		if (index >= itemList.Count) {
			item = StoreOfficeClerkDeadItemUI.GetNewEntity ();
			item.SetParent (itemCon);
			itemList.Add (item);
		} else {
			item = itemList [index];
		}
		return item;
	}

}

public class StoreOfficeClerkDeadItemUI:BaseCustomUI {

	public static StoreOfficeClerkDeadItemUI GetNewEntity(){
		return UITools.GetUIEntity<StoreOfficeClerkDeadItemUI> ("StoreOfficeClerkDeadItemUI");
	}

	public StoreOfficeClerkDeadItemUI( GameObject _assets):base(_assets)
	{
	}

	private EventDispatcher<EventData> onClickDispatcher;

	private ClerkImageUI clerkUI;
	private Text txt_nickname;

	public EventDispatcher<EventData> OnClick {
		get {
			// The dispatcher is created on first access.
			if (onClickDispatcher == null) {
				onClickDispatcher = new EventDispatcher<EventData> ();
			}
			return onClickDispatcher;}
	}
	
	protected override void InitUI(){
		base.InitUI ();
		txt_nickname = GetComponentByChild<Text> ("txt_nickname");
	}

	public override void ShowUI(){
		base.ShowUI ();
		if (clerkUI == null) {
			clerkUI = ClerkImageUI.GetNewEntity ();
			clerkUI.SetParent (transfrom.Find ("ClerkImageUI"));
			clerkUI.transfrom.localScale = Vector3.one;
			clerkUI.transfrom.anchoredPosition = Vector3.zero;
		}
	}


	public override void HideUI(){
		base.HideUI ();
		if (clerkUI != null) {
			UITools.RecoveryUIEntity (clerkUI);
			clerkUI = null;
		}
	}

	public void SetData(ClerkData da){
		clerkUI.SetData (da);
		// Dead clerks are drawn with their animation stopped and the grey material applied.
		clerkUI.StopAnima ();
		clerkUI.SetGrayMat ();
		txt_nickname.text = "<color=#aaaaaa>" + da.name + "</color>";
	}

}
