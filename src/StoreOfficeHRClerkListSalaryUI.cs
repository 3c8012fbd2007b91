/*
 * Lists every clerk for salary changes, cheapest eligible first, and opens ClerkSalaryUI for the
 * chosen one. InitData builds and sorts the shared dataList and shows page one. RenderItem and
 * SetSelectItem allow a clerk only when in store, not resting and below max salary. When the
 * salary panel hides, the list returns with the row redrawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreOfficeHRClerkListSalaryUI : ClerkBaseListUI<StoreOfficeHRClerkListSalaryItemUI>
{
	private static StoreOfficeHRClerkListSalaryUI _Instance;
	public static StoreOfficeHRClerkListSalaryUI Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new StoreOfficeHRClerkListSalaryUI();
			}
			return _Instance;
		}
	}

	protected override void RenderUIText()
	{
		base.RenderUIText();

		listTitle = configMgr.gameTextDic["16_54"];
		listDesc = configMgr.gameTextDic["16_55"];
		listTips = configMgr.gameTextDic["16_56"];
	}

	protected override void InitData()
	{
		Dictionary<int, ClerkData> dic = BaseSingle<GameManager>.GetInstance().GetClerkDic();
		dataList.Clear();
		foreach (ClerkData item in dic.Values)
		{
			dataList.Add(item);
		}
		// Sorting before or after the page count makes no difference, since totalPage depends only
		// on the count.
		dataList.Sort(CompareClerk);
		totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
		SetCurrPage(1);
	}

	protected override void RenderItem(StoreOfficeHRClerkListSalaryItemUI item, BaseVO data)
	{
		base.RenderItem(item, data);
		ClerkData da = data as ClerkData;
		// Rest is checked before presence in store.
		if (da.IsRest)
		{
			item.SetCompetence(false);
			item.SetFailText(configMgr.gameTextDic["16_78"]);
		}
		else if (da.IsInStore)
		{
			if (!da.IsMaxSalary)
			{
				item.SetCompetence(true);
			}
			else
			{
				item.SetCompetence(false);
				item.SetFailText(configMgr.gameTextDic["16_57"]);
			}
		}
		else
		{
			item.SetCompetence(false);
			item.SetFailText(configMgr.gameTextDic["16_39"]);
		}
	}

	protected override void OnBtnConfirmClickHandle()
	{
		if (selectItem != null)
		{
			listUI.HideUI();
			var da = selectItem.clerkDA;
			ClerkSalaryUI.ShowClerkSalaryUI(da);
			ClerkSalaryUI.OnHide.AddListener((e) =>
			{
				listUI.ShowUI();
				selectItem.SetData(da);
				SetPanelTipsActive(true);
				// This only disables the button; a clerk still below max keeps the button as it
				// was.
				if (da.IsMaxSalary)
				{
					listUI.btn_confirm.interactable = false;
				}
			});
		}
	}

	protected override void SetSelectItem(StoreOfficeHRClerkListSalaryItemUI item)
	{
		base.SetSelectItem(item);
		if (item != null && item.clerkDA != null)
		{
			if (!item.clerkDA.IsMaxSalary && item.clerkDA.IsInStore && !selectItem.clerkDA.IsRest)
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
		// Weights sum to travel 1, max salary 2 and rest 3, so a travelling clerk at max salary
		// scores 3 and ties with a resting one.
		if (x.IsTravel)
		{
			n1 += 1;
		}
		if (x.IsMaxSalary)
		{
			n1 += 2;
		}
		if (x.IsRest)
		{
			n1 += 3;
		}
		if (y.IsTravel)
		{
			n2 += 1;
		}
		if (y.IsMaxSalary)
		{
			n2 += 2;
		}
		if (y.IsRest)
		{
			n2 += 3;
		}
		result = n1.CompareTo(n2);
		if (result == 0)
		{
			// Unlike the other lists, ties go to the lower salary first.
			result = x.Salary.CompareTo(y.Salary);
		}
		return result;
	}
}
