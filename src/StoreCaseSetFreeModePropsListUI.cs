/*
 * Props picker opened for one store case box in free mode. ShowList records the box, builds one
 * tab per open supplier plus a -1 tab, shows the shared FreeModePropsListUI, applies sort 1 and
 * list -1, and sends PAUSE_GAME; HideList empties the lists and sends PLAY_GAME. InitData puts
 * signed props in per-supplier lists and unsigned props with stock in list -1, leaving out the
 * box's current prop. RenderItem adds a combo badge found by CheckHasCombo, which scans the shelf
 * boxes around the target box. Selecting a row drives the tips panel, the info button and the
 * op-bar button that opens the combo dictionary.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoreCaseSetFreeModePropsListUI : CommonMultiListUI<StorePropsListItemUI>{
	private static StoreCaseSetFreeModePropsListUI _Instance;
	public static StoreCaseSetFreeModePropsListUI Instance{
		get{
			// Created on first access and hidden at once, so the first HideList, including its
			// PLAY_GAME event, runs before any ShowList.
			if (_Instance == null) {
				_Instance = new StoreCaseSetFreeModePropsListUI ();
				_Instance.HideList ();
			}
			return _Instance;
		}
	}

	private int sortType;
	private Dictionary<int,string> tabDic;
	private Dictionary<int,Button> sortBtnDic;

	/// <summary>
	/// Ids of every listed prop, including the box's current one; passed to each row as its sign
	/// list.
	/// </summary>
	private List<int> pList;

	private StoreCaseBoxEntityData scbEtyDA;
	private string btnText;

	public static void ShowStoreCaseSetProps(StoreCaseBoxEntityData scbEtyDA){
		Instance.ShowList (scbEtyDA);

	}

	protected override void InitList ()
	{
		base.InitList ();

		// The view, its sort buttons and the page size of 9 are borrowed from the shared
		// FreeModePropsListUI instance.
		listUI = FreeModePropsListUI.Instance;
		pageCount = 9;
		sortBtnDic = FreeModePropsListUI.Instance.sortBtnDic;

		tabDic = new Dictionary<int, string> ();

		pList = new List<int> ();

		// Starts on the -1 list, which holds unsigned props with stock.
		listType = -1;
	}

	protected override void InitListTab (Dictionary<int,string> tabDic)
	{

		CommonMultiListContainer tabCon = GetMultiListUI ();
		tabCon.HideTab ();

		Button tabBtn;
		int index = 0;
		// Tabs are laid out in dictionary order from slot 0, and each tab is named after its key
		// so a click maps back to a list type.
		foreach (int key in tabDic.Keys) {
			tabBtn = tabCon.GetTab (index);
			tabBtn.gameObject.SetActive (true);
			tabBtn.name = key.ToString ();


			Image img_icon = tabBtn.transform.Find ("iconCon").Find("img").GetComponent<Image> ();
			// The -1 key has no supplier, so it gets the box icon; other keys use the supplier
			// icon name stored in tabDic.
			if (key == -1) {
				img_icon.sprite = Resources.Load<Sprite> ("Image/Icon/icon_box");
			} else {
				img_icon.sprite = Resources.Load<Sprite> ("Image/Npc/" + tabDic [key]);
			}
			img_icon.SetNativeSize ();

			//关联点击事件
			AddTabBtnClickListener (tabBtn, key);


			index++;

		}

	}

	protected override void RenderUIText ()
	{
		base.RenderUIText ();
		btnText = configMgr.gameTextDic ["b_11"];//选择

		listTitle = configMgr.gameTextDic ["16_15"];
		listDesc = "";
		listTips = configMgr.gameTextDic ["16_22"];
		// The op-bar button is keyed by its label text, which SetSelectItem uses to enable or
		// disable it.
		opBarHandleDic.Add (btnText, OnBtnComboClickHandle);
	}

	public void ShowList(StoreCaseBoxEntityData _scbEtyDA){
		scbEtyDA = _scbEtyDA;
		// Tabs are rebuilt on each show, so suppliers opened since the last show appear.
		tabDic.Clear ();
		Dictionary<int, SupplierData>.ValueCollection supplierSet = BaseSingle<GameManager>.GetInstance ().GetSupplierDic ().Values;
		foreach (SupplierData sVO in supplierSet) {
			if (sVO.IsOpen) {
				tabDic.Add (sVO.id, sVO.sVO.icon);
			}
		}
		// Added after the suppliers, so the -1 tab comes last.
		tabDic.Add (-1, "-1");

		InitListTab (tabDic);

		base.ShowList ();
		// Sort and list type are applied after the base show.
		SetSortType (1);
		SetListType (-1);


		EventData eData = new EventData ("PAUSE_GAME");
		eData.SetParameter ("ui", listUI);
		eData.Send ();
		eData.CleanUp ();

	}

	public override void HideList ()
	{
		base.HideList ();
		// Emptied here because InitData only appends, so the next show starts from empty lists.
		foreach (List<BaseVO> list in dataDic.Values) {
			list.Clear ();
		}
		SetPanelTipsActive (false);

		EventData eData = new EventData ("PLAY_GAME");
		eData.SetParameter ("ui", listUI);
		eData.Send ();
		eData.CleanUp ();
	}

	protected override void InitData ()
	{

		Dictionary<int, StorePropsInfoData> data = BaseSingle<GameManager> .GetInstance().GetStorePropsInfoDic();
		int propsID = 0;
		if(scbEtyDA!=null && scbEtyDA.HasProps()){
			propsID = scbEtyDA.propsID;
		}
		foreach(StorePropsInfoData sVO in data.Values){
			// Signed props go under their supplier's list; unsigned props appear, under -1, only
			// while stock is above zero. The box's current prop is counted in pList but not
			// listed.
			if (sVO.IsSign) {
				pList.Add (sVO.id);
				if (sVO.id != propsID) {
					GetList (sVO.Supplier).Add (sVO);
				}
			} else if (sVO.storeCount > 0) {
				pList.Add (sVO.id);
				if (sVO.id != propsID) {
					GetList (-1).Add (sVO);
				}
			}
		}

	}
	
	protected override void SetListType(int index){
		// listType is set before sorting because SortDataList sorts the list for listType.
		listType = index;
		SortDataList ();
		base.SetListType (index);

	}

	protected override void AddListener ()
	{
		base.AddListener ();

		// These buttons belong to the shared FreeModePropsListUI, so RemoveListener must drop the
		// same handlers or later adds would stack them.
		sortBtnDic [1].onClick.AddListener (OnBtnSort1ClickHandle);
		sortBtnDic [2].onClick.AddListener (OnBtnSort2ClickHandle);
		sortBtnDic [3].onClick.AddListener (OnBtnSort3ClickHandle);

	}


	protected override void RemoveListener ()
	{
		base.RemoveListener ();
		sortBtnDic [1].onClick.RemoveListener (OnBtnSort1ClickHandle);
		sortBtnDic [2].onClick.RemoveListener (OnBtnSort2ClickHandle);
		sortBtnDic [3].onClick.RemoveListener (OnBtnSort3ClickHandle);

	}

	/// <summary>
	/// Text color of the inactive sort buttons; the active one is white.
	/// </summary>
	Color sortColor = new Color (0f, 0.996f, 1f);
	private void OnBtnSort1ClickHandle(){
		// Clicking the active sort again does nothing; a change re-sorts and returns to page 1.
		if (sortType != 1) {
			SetSortType (1);
			SetCurrPage (1);

		}

	}

	private void OnBtnSort2ClickHandle(){
		if (sortType != 2) {
			SetSortType (2);
			SetCurrPage (1);

		}
	}

	private void OnBtnSort3ClickHandle(){
		if (sortType != 3) {
			SetSortType (3);
			SetCurrPage (1);

		}
	}

	protected void SetSortType(int type){
		sortType = type;
		foreach (int key in sortBtnDic.Keys) {
			if (key == type) {
				sortBtnDic [key].transform.Find ("Text").GetComponent<Text> ().color = Color.white;

			} else {
				sortBtnDic [key].transform.Find ("Text").GetComponent<Text> ().color = sortColor;
			}
		}
		SortDataList ();
	}
	
	protected override void RenderItem (StorePropsListItemUI item, BaseVO data)
	{

		StorePropsInfoData spiVO = data as StorePropsInfoData;

		item.SetStorePropsInfo (spiVO,pList);

		PropsComboVO pcVO = CheckHasCombo(spiVO.id);
		// A combo badge is shown only when a target box is set and the prop would form a combo
		// there.
		if (scbEtyDA != null && pcVO != null) {
			item.SetCombo (pcVO);
		} else {
			item.SetCombo (null);
		}
	}

	/// <summary>
	/// Looks for a combo that pID would complete in the target box. Each start box, from two before
	/// the target to the shelf end, opens a window of up to three boxes. The target counts as pID;
	/// another box holding pID skips that start or ends the window, as do an empty box and the
	/// shelf end. Example: A=12 and B=5 before the target with pID=8 give the key "5,8,12".
	/// </summary>
	private PropsComboVO CheckHasCombo(int pID){
		StoreInsideCaseEntityData sceData = BaseSingle<MyStoreManager>.GetInstance ().GetStoreInsideCaseEtyData (scbEtyDA.floorIndex, scbEtyDA.caseIndex);
		if (!sceData.IsShelf) {
			return null;
		}
		SCBaseShelfFunctionData scsfDA = sceData.function as SCBaseShelfFunctionData;
		//检测连击
		PropsComboManager pcMgr = BaseSingle<PropsComboManager>.GetInstance ();
		List<StoreCaseBoxEntityData> scbatsList = scsfDA.boxList;
		//从xxx个开始检测
		int comboCheckMaxFront = 2;
		//一个套连击最大个数
		int comboMaxCount = 3;

		Dictionary<string, PropsComboVO> comboDic;
		List<int> idList = new List<int>();
		int currPropsID;
		StoreCaseBoxEntityData prevBoxData;
		StoreCaseBoxEntityData currBoxData;
		List<PropsComboVO> totalT1ComboVOList = BaseSingle<OfficeManager>.GetInstance ().GetDiyPropsComboList ();
		for (int i = Mathf.Max(0,scbEtyDA.boxIndex - comboCheckMaxFront); i < scbatsList.Count; i++) {
			idList.Clear ();
			prevBoxData = scbatsList [i];
			if (prevBoxData == scbEtyDA) {
				currPropsID = pID;
			} else if(prevBoxData.propsID == pID){
				currPropsID = -1;
			} else {
				currPropsID = prevBoxData.propsID;
			}
			if (currPropsID != -1) {
				idList.Add (currPropsID);
				comboDic = pcMgr.GetPropsComboDicWithPID (currPropsID);
				for (int j = 1; j <= comboMaxCount-1; j++) {
					if (i + j >= scbatsList.Count) {
						break;
					}
					currBoxData = scbatsList [i + j];
					if (currBoxData == scbEtyDA) {
						currPropsID = pID;
					} else if (!currBoxData.HasProps ()) {
						break;
					} else if (currBoxData.propsID == pID) {
						break;
					} else {
						currPropsID = currBoxData.propsID;
					}
					idList.Add (currPropsID);
					// Only windows that include pID are checked; sorting makes the key independent
					// of shelf order. The start prop's combo table is tried first, then the DIY
					// list by comboFlag.
					if (idList.IndexOf (pID) != -1) {
						idList.Sort ();
						string t = BaseVO.ListToString(idList, ",");
						PropsComboVO pcVOT;
						if (comboDic.TryGetValue (t, out pcVOT)) {
							//1特连击表中存在当前pVO连击组合
							return pcVOT;
						}
						foreach (PropsComboVO pcVOT1 in totalT1ComboVOList) {
							if (pcVOT1.comboFlag == t) {
								//1特连击数组中存在当前pVO连击组合
								return pcVOT1;
							}
						}
					}
				}
			}
		}
		return null;
	}

	private void SortDataList(){
		// Sorts in place the list GetList returns; any other sortType leaves the order unchanged.
		dataList = GetList (listType);

		switch (sortType) {
		case 1:
			dataList.Sort (CommonPropsListUI.CompareProps1);
			break;
		case 2:
			dataList.Sort (CommonPropsListUI.CompareProps2);
			break;
		case 3:
			dataList.Sort (CommonPropsListUI.CompareProps3);
			break;
		}


	}

	private void OnBtnComboClickHandle(){
		UITools.PlayBtnClickSFX ();
		// The combo dictionary view replaces the list, and the list reappears when that view
		// hides.
		if (selectItem != null && selectItem.pVO != null) {
			listUI.HideUI ();
			PropsComboDicUI.ShowPropsComboDicUI (selectItem.pVO.id);
			PropsComboDicUI.OnHide.AddListener (delegate(EventData obj) {
				listUI.ShowUI ();
			});
		}
	}

	protected virtual void SetPanelTipsActive (bool boo)
	{
		PanelTipsPropsUI panelTipsUI = PanelTipsPropsUI.Instance;
		if (boo) {
			panelTipsUI.ShowUI ();
			// The tips panel is moved under the list's PanelTipsCon only when it is elsewhere,
			// then placed at zero; the list view must be a CommonPropsListUI.
			if (panelTipsUI.parent != (listUI as CommonPropsListUI).PanelTipsCon) {
				panelTipsUI.SetParent ((listUI as CommonPropsListUI).PanelTipsCon);
				panelTipsUI.transfrom.anchoredPosition = Vector2.zero;	
			}
			// Needs a selected item whenever boo is true.
			StorePropsInfoData spiVO = BaseSingle<GameManager>.GetInstance ().GetStorePropsInfoData (selectItem.pVO.id);

			panelTipsUI.SetData (spiVO);
		} else {
			panelTipsUI.HideUI ();
		}


	}
	
	protected override void OnSelectItemInfoClick ()
	{
		if (selectItem != null && selectItem.pVO != null) {
			listUI.HideUI ();
			// The info view gets the whole current list to page through. On close its index maps
			// back, e.g. index 20 with 9 per page gives page 3, slot 2.
			StorePropsInfoUI.ShowPropsInfoUI (BaseSingle<GameManager>.GetInstance ().GetStorePropsInfoData (selectItem.pVO.id), false, GetSpiList ());
			StorePropsInfoUI.OnHide.AddListener (delegate(EventData obj) {
				int selectIndex = StorePropsInfoUI.GetSelectIndex ();

				SetCurrPage (selectIndex / pageCount + 1);
				SetSelectItem (listUI.GetItemEntity <StorePropsListItemUI>(selectIndex % pageCount));

				listUI.ShowUI ();
			});
		}

	}

	private List<StorePropsInfoData> GetSpiList ()
	{
		// Keeps dataList order, so info-view indexes match list positions.
		List<StorePropsInfoData> spiList = new List<StorePropsInfoData> ();
		foreach (BaseVO spiVO in dataList) {
			spiList.Add (spiVO as StorePropsInfoData);
		}
		return spiList;
	}

	protected override void SetSelectItem (StorePropsListItemUI item)
	{
		base.SetSelectItem (item);
		// The tips panel, info button and op-bar button follow the selection together.
		if (selectItem != null && selectItem.pVO != null) {
			SetPanelTipsActive (true);
			SetInfoBtnactive (true);
			opBarUI.SetButtonActive (btnText, true);
		} else {
			SetPanelTipsActive (false);
			SetInfoBtnactive (false);
			opBarUI.SetButtonActive (btnText, false);
		}
	}
}
