/*
 * Paged list of clerks, six per page, built from every clerk the game manager holds. Selection
 * drives a shared clerk tips panel and the info button, and a CLERK_RENAME event re-renders the
 * selected item. The info button hides the list and opens the clerk info view with the whole list.
 * When that view hides, its selected index is mapped back to a page and a slot here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ClerkBaseListUI<T> : CommonBaseListUI<T> where T : ClerkBaseListItemUI {

	protected override void InitList(){
		listUI = CommonSignNormalSizeListUI.Instance;
		pageCount = 6;
	}

	public override void HideList ()
	{
		base.HideList ();
		
		SetPanelTipsActive(false);
	}

	protected override void AddListener ()
	{
		base.AddListener ();

		eventMgr.AddListener("CLERK_RENAME", OnClerkRenameHandle);
	}
	
	protected override void RemoveListener ()
	{
		base.RemoveListener ();

		eventMgr.RemoveListener("CLERK_RENAME", OnClerkRenameHandle);
	}

	private void OnClerkRenameHandle(EventData e)
	{
		if(selectItem != null){
			// Re-rendering the item with its own data picks up the new name.
			selectItem.SetData(selectItem.clerkDA);
		}
	}

	protected override void OnSelectItemInfoClick ()
	{
		if(selectItem.clerkDA != null){
			listUI.HideUI();
			List<ClerkData> ccdaList = new List<ClerkData>();
			// Passing the clerks in list order lets the info view page through the same clerks, so
			// its index matches dataList.
			foreach (BaseVO vo in dataList) {
				ccdaList.Add(vo as ClerkData);
			}
			ClerkInfoUI.ShowClerkInfoUI(selectItem.clerkDA, ccdaList);
			ClerkInfoUI.OnHide.AddListener((EventData e) => {
				listUI.ShowUI();

				// The info view's flat index becomes a page and a slot: with six per page, index
				// 13 gives page 13/6+1 = 3 and slot 13%6 = 1.
				int i = ClerkInfoUI.GetSelectIndex();
				SetCurrPage(i / pageCount + 1);
				SetSelectItem(listUI.GetItemEntity<T>(i % pageCount));
			});
		}
	}
	
	protected override void InitData()
	{
		Dictionary<int, ClerkData> clerkDic = gameMgr.GetClerkDic();
		dataList.Clear();
		foreach (ClerkData cda in clerkDic.Values) {
			dataList.Add(cda);
		}

		// Rounds up so a partial page counts: 13 clerks give ceil(13/6) = 3 pages, and no clerks
		// give 0.
		totalPage = Mathf.CeilToInt((float)dataList.Count / pageCount);
		
		SetCurrPage(1);
	}

	protected override void SetSelectItem (T item)
	{
		base.SetSelectItem (item);

		if(selectItem != null && selectItem.clerkDA != null){
			SetPanelTipsActive(true);
			SetInfoBtnactive(true);
		}else{
			SetPanelTipsActive(false);
			SetInfoBtnactive(false);
		}
	}

	/// <summary>
	/// Shows or hides the shared clerk tips panel, moving it into this list's container only when
	/// it is parented elsewhere.
	/// </summary>
	protected void SetPanelTipsActive(bool boo)
	{
		PanelTipsClerkUI pcu = PanelTipsClerkUI.Instance;
		
		if(boo){
			pcu.ShowUI();
			if(pcu.parent != listUI.PanelTipsCon){
				pcu.SetParent(listUI.PanelTipsCon);
				pcu.transfrom.anchoredPosition = Vector2.zero;
			}

			pcu.SetData(selectItem.clerkDA);
		}else{
			pcu.HideUI();
		}
	}
}
