/*
 * Builds the paged list of every clerk for picking one to train. InitData copies all clerks from
 * GameManager, sorts them with CompareClerk and opens page one. RenderItem and SetSelectItem apply
 * the same eligibility test (in store, job not 11, not resting) to grey out rows and to enable the
 * confirm button. Confirm hides this list, opens ClerkTrainUI for the chosen clerk and hooks its
 * hide event so the list comes back with that row refreshed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeHRClerkListTrainUI : ClerkBaseListUI<StoreOfficeHRClerkListTrainItemUI>
{
	private static StoreOfficeHRClerkListTrainUI _Instance;
	public static StoreOfficeHRClerkListTrainUI Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new StoreOfficeHRClerkListTrainUI();
			}
			return _Instance;
		}
	}

	protected override void RenderUIText()
	{
		base.RenderUIText();
		listTitle = configMgr.gameTextDic["16_60"];
		listDesc = "";
		listTips = configMgr.gameTextDic["16_61"];
	}

	protected override void InitData()
	{
		Dictionary<int, ClerkData> _dic = BaseSingle<GameManager>.GetInstance().GetClerkDic();
		dataList.Clear();
		foreach (var A in _dic.Values)
		{
			dataList.Add(A);
		}
		dataList.Sort(CompareClerk);
		totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
		SetCurrPage(1);
	}

	public override void ShowList()
	{
		base.ShowList();
		ClerkData _cData;
		BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席人才官, out _cData);
		// The description fills the [name] placeholder with the coloured name of the store manager
		// that ClerkManager returns for this job type.
		string _desc = configMgr.gameTextDic["16_62"].Replace("[name]", _cData.ColorName);
		listUI.SetDesc(_desc);
	}

	protected override void RenderItem(StoreOfficeHRClerkListTrainItemUI item, BaseVO data)
	{
		base.RenderItem(item, data);
		ClerkData _cData = data as ClerkData;
		// Resting is checked first, so its fail text wins over the job-11 and not-in-store
		// messages when several apply.
		if (_cData.IsRest)
		{
			item.SetCompetence(false);
			item.SetFailText(configMgr.gameTextDic["16_78"]);
		}
		else
		{
			if (_cData.job == 11)
			{
				item.SetCompetence(false);
				item.SetFailText(configMgr.gameTextDic["16_63"]);
			}
			else
			{
				if (_cData.IsInStore)
				{
					item.SetCompetence(true);
				}
				else
				{
					item.SetCompetence(false);
					item.SetFailText(configMgr.gameTextDic["16_39"]);
				}
			}
		}
	}

	protected override void SetSelectItem(StoreOfficeHRClerkListTrainItemUI item)
	{
		base.SetSelectItem(item);
		// With a null item or an item without a clerk, the confirm button keeps whatever state it
		// had before.
		if (item != null && item.clerkDA != null)
		{
			if (item.clerkDA.IsInStore && item.clerkDA.job != 11 && !selectItem.clerkDA.IsRest)
			{
				listUI.btn_confirm.interactable = true;
			}
			else
			{
				listUI.btn_confirm.interactable = false;
			}
		}
	}

	protected override void OnBtnConfirmClickHandle()
	{
		if (selectItem != null)
		{
			listUI.HideUI();
			ClerkData _cda = selectItem.clerkDA;
			ClerkTrainUI.ShowClerkTrainUI(_cda);
			// The closure captures _cda, so when the training screen hides, the selected row is
			// redrawn with the clerk that was trained.
			ClerkTrainUI.OnHide.AddListener(delegate
			{
				listUI.ShowUI();
				selectItem.SetData(_cda);
				SetPanelTipsActive(true);
			});
		}
	}

	/// <summary>
	/// Null entries sort first; otherwise clerks are ranked by the first matching state: usable 0,
	/// not in store 1, job 11 as 2, resting 3, then by lv ascending. Example: X not in store and
	/// resting scores 1, Y in store and resting scores 3, so X comes before Y.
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
		if (!_cdaX.IsInStore)
		{
			_eX++;
		}
		else if (_cdaX.job == 11)
		{
			_eX += 2;
		}
		else if (_cdaX.IsRest)
		{
			_eX += 3;
		}
		if (!_cdaY.IsInStore)
		{
			_eY++;
		}
		else if (_cdaY.job == 11)
		{
			_eY += 2;
		}
		else if (_cdaY.IsRest)
		{
			_eY += 3;
		}
		_result = _eX.CompareTo(_eY);
		if (_result == 0)
		{
			_result = _cdaX.lv.CompareTo(_cdaY.lv);
		}
		return _result;
	}
}
