/*
 * Props picker for putting signed props into a store case box; ShowStoreCaseSetProps opens it,
 * after novice conversation 5 if that plays. InitData puts signed props other than the box's
 * current one into list 1 when not on sale and list 2 when on sale, and keeps them all in allList
 * for the filtered search list 3. Rows get a combo badge from CheckHasCombo and a new marker on
 * list 1 only, and each list-type change refreshes the new tip on tab 0. ShowList sends PAUSE_GAME
 * and HideList sends PLAY_GAME, each with the list view.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoreCaseSetPropsListUI : PropsListUI<StorePropsListItemUI>{
	
	private static StoreCaseSetPropsListUI _Instance;
	public static StoreCaseSetPropsListUI Instance{
		get{
			if (_Instance == null) {
				_Instance = new StoreCaseSetPropsListUI ();
				_Instance.HideList ();
			}
			return _Instance;
		}
	}



	/// <summary>
	/// Ids of every signed prop, including the box's current one; passed to each row.
	/// </summary>
	private List<int> signList;
	/// <summary>
	/// Source for the search list; filled by InitData and emptied by HideList.
	/// </summary>
	private List<StorePropsInfoData> allList;
	private StoreCaseBoxEntityData scbEtyDA;

	public static void ShowStoreCaseSetProps(StoreCaseBoxEntityData scbEtyDA){
		// While the novice conversation is showing, the picker opens only once ConversationUI
		// hides.
		if (BaseSingle<NoviceManager>.GetInstance ().ShowNoviceConv (5)) {
			ConversationUI.OnHide.AddListener (delegate(EventData obj) {
				Instance.ShowList (scbEtyDA);
			});
			return;
		}
		Instance.ShowList (scbEtyDA);

	}

	protected override void InitList ()
	{
		base.InitList ();

		signList = new List<int>();
		allList = new List<StorePropsInfoData>();

	}

	public void ShowList(StoreCaseBoxEntityData _scbEtyDA){
		scbEtyDA = _scbEtyDA;
		base.ShowList ();
		// Opens sorted by type 1 on list 1, the signed props not on sale.
		SetSortType (1);
		SetListType (1);

		EventData eData = new EventData ("PAUSE_GAME");
		eData.SetParameter ("ui", listUI);
		eData.Send ();
		eData.CleanUp ();

	}

	public override void HideList ()
	{
		base.HideList ();
		allList.Clear ();

		EventData eData = new EventData ("PLAY_GAME");
		eData.SetParameter ("ui", listUI);
		eData.Send ();
		eData.CleanUp ();

	}

	protected override void RenderUIText ()
	{
		base.RenderUIText ();
		listTitle = configMgr.gameTextDic ["16_15"];
		listDesc = "";
		listTips = configMgr.gameTextDic ["16_22"];
	}

	protected override void InitData ()
	{
		// signList is rebuilt here, while the lists from GetList are only appended to.
		signList.Clear ();

		Dictionary<int, StorePropsInfoData> data = BaseSingle<GameManager> .GetInstance().GetStorePropsInfoDic();
		int propsID = 0;
		if(scbEtyDA!=null && scbEtyDA.HasProps()){
			propsID = scbEtyDA.propsID;
		}
		
		List<BaseVO> onSaleList = GetList(2);
		List<BaseVO> onSoldList = GetList(1);
		// Only signed props are listed; unsigned ones are skipped whatever their stock.
		foreach(StorePropsInfoData sVO in data.Values){
			if (sVO.IsSign) {
				signList.Add (sVO.id);
				if (sVO.id != propsID) {
					//GetList (2) 已摆放、已下架
					if (sVO.IsOnSell) {
						onSaleList.Add (sVO);
					} else {
						onSoldList.Add (sVO);
					}
					allList.Add (sVO);
					
				}
				
			}
		}
	}

	protected override void InitSearchData ()
	{
		List<BaseVO> searchList = GetList (3);
		// Rebuilt from allList on each search so it follows the current filter.
		searchList.Clear ();
		foreach (StorePropsInfoData spiVO in allList) {
			if (PropsFilterUI.AccordWithFilter (spiVO)) {
				searchList.Add (spiVO);
			}
		}
	}

	protected override void SetListType(int index){
		base.SetListType (index);
		//按照当前列表特殊处理
		CheckNewPropsWithType ();
	}
	
	protected override void RenderItem (StorePropsListItemUI item, BaseVO data)
	{
		StorePropsInfoData spiVO = data as StorePropsInfoData;
		item.SetStorePropsInfo (spiVO,signList);
		PropsComboVO pcVO = CheckHasCombo(spiVO.id);
		if (scbEtyDA != null && pcVO != null) {
			item.SetCombo (pcVO);
		} else {
			item.SetCombo (null);
		}
		// The new marker is shown on list 1 only.
		if(listType == 1 && spiVO.IsNew){
			item.SetNew (true);
		}else{
			item.SetNew (false);
		}
		
	}

	/// <summary>
	/// Same combo scan as the free-mode picker: windows of up to three boxes starting two before
	/// the target, keyed by sorted ids that must include pID.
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
								return pcVOT1;
							}
						}
					}
				}
			}
		}
		return null;
	}

	private void CheckNewPropsWithType(){
		// Tab 0 shows the new tip when any prop in list 1 is new, whichever list is current.
		List<BaseVO> targetList = GetList (1);
		bool boo = false;
		foreach (StorePropsInfoData sVO in targetList) {
			if (sVO.IsNew) {
				boo = true;
				break;
			}
		}
		SetTabNewTip (0, boo);

	}
}
