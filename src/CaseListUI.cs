/*
 * Tabbed, paged list of store cases with six items per page and three tab labels taken from game
 * text. Selecting an item that has case data shows the shared case tips panel and the info button.
 * The info button hides the list and opens the case info view, and the list shows again when that
 * view hides.
 */
using UnityEngine;
using System.Collections.Generic;

public class CaseListUI<T> : CommonMultiListUI<T> where T : CaseBaseListItemUI
{
	private Dictionary<int, string> tabDic;
 
	protected override void InitList(){
		base.InitList ();

		listUI = CommonMultiNormalSizeListUI.Instance;
		pageCount = 6;
		tabDic = new Dictionary<int, string>();
		listType = 1;
	}


	public override void ShowList ()
	{
		base.ShowList ();

		// tabDic is filled in RenderUIText, and this passes its labels for tabs 1 to 3 to the tab
		// bar.
		InitListTab(tabDic);
	}
	
	protected override void RenderUIText ()
	{
		base.RenderUIText ();
		
		// Clearing first means re-rendering text always leaves exactly these three keys.
		tabDic.Clear();
		tabDic[1] = configMgr.gameTextDic["b_21"];
		tabDic[2] = configMgr.gameTextDic["b_17"];
		tabDic[3] = configMgr.gameTextDic["b_22"];
	}

	public override void HideList ()
	{
		base.HideList ();

		// Each tab's list is emptied but kept, so the dictionary keeps its tab keys for the next
		// show.
		foreach(List<BaseVO> dataList in dataDic.Values){
			dataList.Clear();
		}

		SetPanelTipsActive(false);
	}
	
	protected override void OnSelectItemInfoClick ()
	{
		if(selectItem.sciDA != null){
			listUI.HideUI();
			StoreCaseInfoUI.ShowCaseInfoUI(selectItem.sciDA, null);
			// Once the info view hides, the list is shown again.
			StoreCaseInfoUI.OnHide.AddListener((EventData e) => {
				listUI.ShowUI();
			});
		}
	}
	
	protected override void SetSelectItem (T item)
	{
		base.SetSelectItem (item);
		
		if(selectItem != null && selectItem.sciDA != null){
			SetPanelTipsActive(true);
			SetInfoBtnactive(true);
		}else{
			SetPanelTipsActive(false);
			SetInfoBtnactive(false);
		}
	}
	
	protected void SetPanelTipsActive(bool boo)
	{
		PanelTipsCaseUI pcu = PanelTipsCaseUI.Instance;
		
		if(boo){
			pcu.ShowUI();
			// The tips panel is shared, so it is moved into this list's container only when it
			// sits elsewhere, and then centred.
			if(pcu.parent != listUI.PanelTipsCon){
				pcu.SetParent(listUI.PanelTipsCon);
				pcu.transfrom.anchoredPosition = Vector2.zero;
			}

			pcu.SetData(selectItem.sciDA);
		}else{
			pcu.HideUI();
		}
	}
}
