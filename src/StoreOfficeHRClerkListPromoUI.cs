/*
 * Lists every clerk for promotion and drives the level-up flow. InitData builds and sorts the
 * shared dataList and shows it from page one. RenderItem and SetSelectItem allow a clerk only when
 * in store, not resting and able to level up. Confirm opens ShowClerkLvUPUI and then a
 * conversation. After both close, it redraws the row, resets the confirm button and re-sorts the
 * current page.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreOfficeHRClerkListPromoUI : ClerkBaseListUI<StoreOfficeHRClerkListPromoItemUI>
{
	private static StoreOfficeHRClerkListPromoUI _Instance;
	public static StoreOfficeHRClerkListPromoUI Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new StoreOfficeHRClerkListPromoUI();
			}
			return _Instance;
		}
	}

	protected override void RenderUIText()
	{
		base.RenderUIText();

		listTitle = configMgr.gameTextDic["16_49"];
		listDesc = configMgr.gameTextDic["16_50"];
		listTips = configMgr.gameTextDic["16_51"];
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

	protected override void RenderItem(StoreOfficeHRClerkListPromoItemUI item, BaseVO data)
	{
		base.RenderItem(item, data);
		ClerkData da = data as ClerkData;
		// Rest wins over every other state; an in-store clerk who cannot level up gets one text at
		// max level and another below it.
		if (da.IsRest)
		{
			item.SetCompetence(false);
			item.SetFailText(configMgr.gameTextDic["16_78"]);
		}
		else if (da.IsInStore)
		{
			if (da.CanLevelUp())
			{
				item.SetCompetence(true);
			}
			else
			{
				item.SetCompetence(false);
				if (da.IsMaxLevel)
				{
					item.SetFailText(configMgr.gameTextDic["16_77"]);
				}
				else
				{
					item.SetFailText(configMgr.gameTextDic["16_52"]);
				}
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
			ShowClerkLvUPUI.ShowShowClerkLvUPUI(da);
			ShowClerkLvUPUI.OnHide.AddListener((eda) =>
			{
				// Clearing the listeners first keeps this handler from firing again on a later
				// hide of the panel.
				ShowClerkLvUPUI.OnHide.RemoveAllListener();
				BaseSingle<UIManager>.GetInstance().HideUI("ShowClerkLvUPUI");
				BaseSingle<EventManager>.GetInstance().Send("REFRESH_OFFICE_HR_STATE");

				BaseSingle<EventManager>.GetInstance().Send("CLERK_LEVElUP");
				ConversationUI.ShowConversationUI(da, 152);
				ConversationUI.OnHide.AddListener((e) =>
				{
					listUI.ShowUI();
					selectItem.SetData(da);
					SetPanelTipsActive(true);
					// The clerk's level has changed, so eligibility and sort position are
					// recomputed here.
					if (da.CanLevelUp())
					{
						listUI.btn_confirm.interactable = true;
					}
					else
					{
						listUI.btn_confirm.interactable = false;
					}
					dataList.Sort(CompareClerk);
					SetCurrPage(currPage);
				});
			});
			// Feedback is queued right after the panel opens, before it is closed.
			BaseSingle<FeedbackManager>.GetInstance().Add员工升职Feedback(da.headAssets);
		}
	}

	protected override void SetSelectItem(StoreOfficeHRClerkListPromoItemUI item)
	{
		base.SetSelectItem(item);
		if (item != null && item.clerkDA != null)
		{
			if (item.clerkDA.CanLevelUp() && item.clerkDA.IsInStore && !selectItem.clerkDA.IsRest)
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
		// The else-if chain gives one weight only: away 1, cannot level 2, resting 3; a resting
		// clerk who also cannot level scores 2, not 3.
		if (!x.IsInStore)
		{
			n1 += 1;
		}
		else if (!x.CanLevelUp())
		{
			n1 += 2;
		}
		else if (x.IsRest)
		{
			n1 += 3;
		}
		if (!y.IsInStore)
		{
			n2 += 1;
		}
		else if (!y.CanLevelUp())
		{
			n2 += 2;
		}
		else if (y.IsRest)
		{
			n2 += 3;
		}
		result = n1.CompareTo(n2);
		if (result == 0)
		{
			// Equal scores put higher levels first.
			result = y.lv.CompareTo(x.lv);
		}
		return result;
	}
}
