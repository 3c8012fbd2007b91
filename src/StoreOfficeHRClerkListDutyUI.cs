/*
 * Lists every clerk for the duty screen, sorted so available clerks come first, and marks which
 * ones can take a duty. InitData fills and sorts the shared dataList and shows page one.
 * RenderItem and SetSelectItem then gate each row and the confirm button on the same in-store and
 * rest checks. Confirm hands the chosen clerk to ClerkDutyUI and brings the list back when that
 * panel hides.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreOfficeHRClerkListDutyUI : ClerkBaseListUI<StoreOfficeHRClerkListDutyItemUI>
{
	private static StoreOfficeHRClerkListDutyUI _Instance;
	public static StoreOfficeHRClerkListDutyUI Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new StoreOfficeHRClerkListDutyUI();
			}
			return _Instance;
		}
	}

	protected override void RenderUIText()
	{
		base.RenderUIText();

		listTitle = configMgr.gameTextDic["16_36"];
		listDesc = configMgr.gameTextDic["16_37"];
		listTips = configMgr.gameTextDic["16_38"];
	}

	protected override void InitData()
	{
		Dictionary<int, ClerkData> dic = BaseSingle<GameManager>.GetInstance().GetClerkDic();
		dataList.Clear();
		foreach (ClerkData item in dic.Values)
		{
			dataList.Add(item);
		}
		// Ceiling division: 7 clerks with pageCount 5 give 2 pages, and no clerks give 0 pages.
		totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
		dataList.Sort(CompareClerk);
		SetCurrPage(1);
	}

	protected override void OnBtnConfirmClickHandle()
	{
		if (selectItem != null)
		{
			listUI.HideUI();
			var da = selectItem.clerkDA;
			ClerkDutyUI.ShowClerkDutyUI(da);
			// When the duty panel closes, the list reappears and the selected row is redrawn so
			// any duty change shows.
			ClerkDutyUI.OnHide.AddListener((e) =>
			{
				listUI.ShowUI();
				selectItem.SetData(da);
				SetPanelTipsActive(true);
			});
		}
	}

	protected override void RenderItem(StoreOfficeHRClerkListDutyItemUI item, BaseVO data)
	{
		base.RenderItem(item, data);
		ClerkData da = data as ClerkData;
		// Absence is checked before rest, so a clerk who is both away and resting shows the
		// absence text.
		if (!da.IsInStore)
		{
			item.SetCompetence(false);
			item.SetFailText(configMgr.gameTextDic["16_39"]);
		}
		else if (da.IsRest)
		{
			item.SetCompetence(false);
			item.SetFailText(configMgr.gameTextDic["16_78"]);
		}
		else
		{
			item.SetCompetence(true);
		}
	}

	protected override void SetSelectItem(StoreOfficeHRClerkListDutyItemUI item)
	{
		base.SetSelectItem(item);
		if (item != null && item.clerkDA != null)
		{
			if (selectItem != null && selectItem.clerkDA.IsInStore && !selectItem.clerkDA.IsRest)
			{
				listUI.btn_confirm.interactable = true;
			}
			else
			{
				listUI.btn_confirm.interactable = false;
			}
		}
	}

	public int CompareClerk(BaseVO _x, BaseVO _y)
	{
		ClerkData x = _x as ClerkData;
		ClerkData y = _y as ClerkData;
		// Null entries sort ahead of all clerks.
		if (x == null)
		{
			if (y == null)
			{
				return 0;
			}
			return -1;
		}
		else if (y == null)
		{
			return 1;
		}

		int result = 0;
		int n1 = 0;
		int n2 = 0;
		// Travel weighs 1 and rest 2, so the order runs free, travelling, resting, then both; a
		// resting clerk scores 2 and follows a travelling one at 1.
		if (x.IsTravel)
		{
			n1 += 1;
		}
		if (x.IsRest)
		{
			n1 += 2;
		}
		if (y.IsTravel)
		{
			n2 += 1;
		}
		if (y.IsRest)
		{
			n2 += 2;
		}
		result = n1.CompareTo(n2);
		if (result == 0)
		{
			// Ties put higher levels first because y is compared to x.
			result = y.lv.CompareTo(x.lv);
		}
		return result;
	}
}
