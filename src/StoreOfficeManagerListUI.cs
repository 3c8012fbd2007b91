/*
 * Lists candidate clerks for one manager job and lets the player appoint one. ShowList(job) must
 * run first: it sets job, currMgr and miVO, which InitData, RenderItem and CompetenceManager read
 * during base.ShowList. InitData takes the clerks that are not managers, sorts them, then puts the
 * current manager, possibly null, at index 0 so it is always the first row of page one. RenderItem
 * marks that row with a medal and judges other rows by travel, rest and competence. SetSelectItem
 * switches the confirm button between an orange style for the current manager and a green one for
 * a candidate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeManagerListUI : ClerkBaseListUI<StoreOfficeManagerListItemUI>
{
	private static StoreOfficeManagerListUI _Instance;
	public static StoreOfficeManagerListUI Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new StoreOfficeManagerListUI();
			}
			return _Instance;
		}
	}
	private ClerkJobType job;
	private ClerkData currMgr;
	private ManagerInfoVO miVO;

	public void ShowList(ClerkJobType _job)
	{
		job = _job;
		// When no manager holds this job, currMgr is null, and that null is still inserted as the
		// first row by InitData.
		if (!BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(job, out currMgr))
		{
			currMgr = null;
		}
		miVO = BaseSingle<ConfigManager>.GetInstance().GetManagerInfoVO((int)job);
		SetListDesc(miVO.listDesc);
		base.ShowList();
	}

	protected override void RenderUIText()
	{
		base.RenderUIText();
		listTitle = configMgr.gameTextDic["16_64"];
		listTips = configMgr.gameTextDic["16_65"];
	}

	protected override void InitData()
	{
		Dictionary<int, ClerkData> _dic = BaseSingle<GameManager>.GetInstance().GetClerkDic();
		dataList.Clear();
		foreach (var A in _dic.Values)
		{
			if (!A.IsMgr)
			{
				dataList.Add(A);
			}
		}
		dataList.Sort(CompareClerk);
		// Inserted after sorting so the current manager is not moved by CompareClerk.
		dataList.Insert(0, currMgr);
		totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
		SetCurrPage(1);
	}

	protected override void RenderItem(StoreOfficeManagerListItemUI item, BaseVO data)
	{
		item.SetData(data, miVO);
		// A null data row equals a null currMgr, so an empty manager slot still gets the medal row
		// with the now mark off.
		if (data == currMgr)
		{
			item.SetMedal(true);
			item.SetMood(false);
			if (currMgr == null)
			{
				item.SetNow(false);
			}
			else
			{
				item.SetNow(true);
			}
			item.SetCompetence(true);
		}
		else
		{
			item.SetMedal(false);
			item.SetNow(false);
			item.SetMood(true);
			ClerkData _cda = data as ClerkData;
			// A travelling clerk gets text 16_43 if still in the store and 16_39 otherwise; travel
			// is checked before rest.
			if (_cda.IsTravel)
			{
				item.SetCompetence(false);
				if (_cda.IsInStore)
				{
					item.SetFailText(configMgr.gameTextDic["16_43"]);
				}
				else
				{
					item.SetFailText(configMgr.gameTextDic["16_39"]);
				}
			}
			else
			{
				if (_cda.IsRest)
				{
					item.SetCompetence(false);
					item.SetFailText(configMgr.gameTextDic["16_78"]);
				}
				else
				{
					if (CompetenceManager(_cda))
					{
						item.SetCompetence(true);
					}
					else
					{
						item.SetCompetence(false);
						item.SetFailText(configMgr.gameTextDic["16_66"]);
					}
				}
			}
		}
	}

	protected override void SetSelectItem(StoreOfficeManagerListItemUI item)
	{
		base.SetSelectItem(item);
		// Enabled by default, then turned off for no selection, a resting clerk, or a candidate
		// who is not competent or is travelling; selecting the current manager leaves it on.
		listUI.btn_confirm.interactable = true;
		if (selectItem != null && selectItem.clerkDA != null && !selectItem.clerkDA.IsRest)
		{
			if (selectItem.clerkDA == currMgr)
			{
				listUI.SetButtonStyle(CommonListBittonStyle.orange);
				listUI.SetButtonText(configMgr.gameTextDic["16_67"]);
			}
			else
			{
				listUI.SetButtonStyle(CommonListBittonStyle.green);
				listUI.SetButtonText(configMgr.gameTextDic["b_20"]);
				if (!CompetenceManager(selectItem.clerkDA) || selectItem.clerkDA.IsTravel)
				{
					listUI.btn_confirm.interactable = false;
				}
			}
		}
		else
		{
			listUI.btn_confirm.interactable = false;
		}
	}

	/// <summary>
	/// Returns true as soon as any one required ability reaches its threshold, not all of them; an
	/// empty requireAbility gives false. Example: requirements {A:5, B:8} and a clerk with A 6, B 2
	/// gives true.
	/// </summary>
	private bool CompetenceManager(ClerkData cDA)
	{
		foreach (ClerkAbilityType A in miVO.requireAbility.Keys)
		{
			if (cDA.GetAbility(A) >= miVO.requireAbility[A])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Penalties add up: travelling 1, not competent 2, resting 3, so a travelling, incompetent
	/// clerk (3) ties with one who is only resting. Ties are broken by lv descending, since Y is
	/// compared with X.
	/// </summary>
	public int CompareClerk(BaseVO _x, BaseVO _y)
	{
		ClerkData _cdaX = _x as ClerkData;
		ClerkData _cdaY = _y as ClerkData;
		if (_cdaX == null)
		{
			if (_cdaY == null)
			{
				return 0;
			}
			return -1;
		}
		if (_cdaY == null)
		{
			return 1;
		}
		int _result = 0;
		int _eX = 0;
		int _eY = 0;
		if (_cdaX.IsTravel)
		{
			_eX++;
		}
		if (!CompetenceManager(_cdaX))
		{
			_eX += 2;
		}
		if (_cdaX.IsRest)
		{
			_eX += 3;
		}
		if (_cdaY.IsTravel)
		{
			_eY++;
		}
		if (!CompetenceManager(_cdaY))
		{
			_eY += 2;
		}
		if (_cdaY.IsRest)
		{
			_eY += 3;
		}
		_result = _eX.CompareTo(_eY);
		if (_result == 0)
		{
			_result = _cdaY.lv.CompareTo(_cdaX.lv);
		}
		return _result;
	}
}
