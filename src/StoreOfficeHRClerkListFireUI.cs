/*
 * Lists every clerk for dismissal and runs the fire flow for the chosen one. InitData builds and
 * sorts the shared dataList. RenderItem and SetSelectItem block clerks who are travelling, resting
 * or managers. Confirm asks for approval with the severance cost, fires the clerk and plays a
 * conversation. When that conversation closes, the list is either rebuilt at a clamped page or
 * hidden when no one else can be fired.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreOfficeHRClerkListFireUI : ClerkBaseListUI<StoreOfficeHRClerkListFireItemUI>
{
	private static StoreOfficeHRClerkListFireUI _Instance;
	public static StoreOfficeHRClerkListFireUI Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new StoreOfficeHRClerkListFireUI();
			}
			return _Instance;
		}
	}

	protected override void RenderUIText()
	{
		base.RenderUIText();

		listTitle = configMgr.gameTextDic["16_40"];
		listDesc = configMgr.gameTextDic["16_41"];
		listTips = configMgr.gameTextDic["16_42"];
	}

	protected override void InitData()
	{
		Dictionary<int, ClerkData> dic = BaseSingle<GameManager>.GetInstance().GetClerkDic();
		dataList.Clear();
		foreach (ClerkData item in dic.Values)
		{
			dataList.Add(item);
		}
		totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
		dataList.Sort(CompareClerk);
		SetCurrPage(1);
	}

	public override void ShowList()
	{
		base.ShowList();
		// The orange style and its own label mark confirm as the fire action on this list.
		listUI.SetButtonStyle(CommonListBittonStyle.orange);
		listUI.SetButtonText(configMgr.gameTextDic["c_30"]);
	}

	protected override void RenderItem(StoreOfficeHRClerkListFireItemUI item, BaseVO data)
	{
		base.RenderItem(item, data);
		ClerkData da = data as ClerkData;
		// Travel is checked first, and the text then depends on whether the clerk is still in
		// store.
		if (da.IsTravel)
		{
			item.SetCompetence(false);
			if (da.IsInStore)
			{
				item.SetFailText(configMgr.gameTextDic["16_43"]);
			}
			else
			{
				item.SetFailText(configMgr.gameTextDic["16_39"]);
			}
		}
		else if (da.IsRest)
		{
			item.SetCompetence(false);
			item.SetFailText(configMgr.gameTextDic["16_78"]);
		}
		else if (da.IsMgr)
		{
			item.SetCompetence(false);
			item.SetFailText(configMgr.gameTextDic["16_44"]);
		}
		else
		{
			item.SetCompetence(true);
		}
	}

	protected override void OnBtnConfirmClickHandle()
	{
		if (selectItem != null && selectItem.clerkDA != null)
		{
			var cDA = selectItem.clerkDA;
			// The dialog text takes FirePay in place of the [value] token.
			string contentTips = configMgr.gameTextDic["16_45"].Replace("[value]", cDA.FirePay.ToString());
			DialogUI.ShowDialog(configMgr.gameTextDic["c_16"], contentTips, (obj) =>
            {
                if (obj == DialogUIResult.Confirm)
                {
					// The fee is skipped while the 财政卡_节流_不服告我 effect is active; the clerk is
					// fired either way.
					if (!BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Has财政卡效果(StoreEffectType.财政卡_节流_不服告我))
					{
						BaseSingle<GameManager>.GetInstance().CostStoreCurrency(StoreCurrencyType.金钱, cDA.FirePay);
					}
					BaseSingle<GameManager>.GetInstance().FireClerk(cDA);
					listUI.HideUI();
					ConversationUI.ShowConversationUI(cDA, 159);
					ConversationUI.OnHide.AddListener((e) =>
					{
						listUI.ShowUI();
						if (BaseSingle<ClerkManager>.GetInstance().CheckCanFireClerk())
						{
							InitData();
							// Clamp after rebuilding: with pageCount 5, firing the sixth clerk
							// while on page 2 leaves 5 clerks and totalPage 1, so the page drops
							// to 1.
							if (currPage > totalPage)
							{
								currPage = totalPage;
							}
							SetCurrPage(currPage);
						}
						else
						{
							HideList();
						}
					});
					// This event goes out as soon as the conversation opens, not when it closes.
					BaseSingle<EventManager>.GetInstance().Send("REFRESH_OFFICE_HR_STATE");
				}
			}, true, false);
		}
	}

	protected override void SetSelectItem(StoreOfficeHRClerkListFireItemUI item)
	{
		base.SetSelectItem(item);
		if (item != null && item.clerkDA != null)
		{
			if (item.clerkDA.IsTravel || item.clerkDA.IsMgr || selectItem.clerkDA.IsRest)
			{
				listUI.btn_confirm.interactable = false;
			}
			else
			{
				listUI.btn_confirm.interactable = true;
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
		// Weights are travel 1, rest 2 and manager 4, so a resting manager scores 6 and sinks to
		// the end; ties go to the higher level first.
		if (x.IsTravel)
		{
			n1 += 1;
		}
		if (x.IsRest)
		{
			n1 += 2;
		}
		if (x.IsMgr)
		{
			n1 += 4;
		}
		// IsRgn subtracts 1, so such a clerk with no other flag scores -1 and sorts ahead of
		// clerks scoring 0.
		if (x.IsRgn)
		{
			n1 -= 1;
		}
		if (y.IsTravel)
		{
			n2 += 1;
		}
		if (y.IsRest)
		{
			n2 += 2;
		}
		if (y.IsMgr)
		{
			n2 += 4;
		}
		if (y.IsRgn)
		{
			n2 -= 1;
		}
		result = n1.CompareTo(n2);
		if (result == 0)
		{
			result = y.lv.CompareTo(x.lv);
		}
		return result;
	}
}
