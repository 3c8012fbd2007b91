/*
 * Singleton clerk picker for a design team. ShowList takes the manager, the current members and a
 * rate table. Only clerks that are in the store, not resting, and neither the manager nor a member
 * are listed. Each row is coloured by the rate table, and confirming closes the picker, which
 * drops the stored references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ClerkListDesignMemberUI : ClerkBaseListUI<ClerkListDesignMemberItemUI>
{

	#region 单例

	private static ClerkListDesignMemberUI _Instance;

	public static ClerkListDesignMemberUI Instance{
		get{
			if(_Instance == null)
			{
				_Instance = new ClerkListDesignMemberUI();
			}
			return _Instance;
		}
	}
	
	#endregion

	private ClerkData mgrCDA;
	private List<ClerkData> memberList;

	private Dictionary<ClerkDesignType, int> rateDic;
	
	/// <summary>
	/// The inputs are stored first because InitData filters by mgrCDA and memberList, and
	/// RenderItem passes rateDic to each row.
	/// </summary>
	public void ShowList(ClerkData _mgrCDA, List<ClerkData> _memberList, Dictionary<ClerkDesignType, int> _rateDic)
	{
		mgrCDA = _mgrCDA;
		memberList = _memberList;

		rateDic = _rateDic;
		
		base.ShowList ();
	}

	public override void HideList ()
	{
		base.HideList ();

		memberList = null;
		mgrCDA = null;

		rateDic = null;
	}

	protected override void RenderUIText ()
	{
		base.RenderUIText ();
		
		listTitle = configMgr.gameTextDic["16_2"];
		listDesc = configMgr.gameTextDic["16_3"];
		listTips = "";
	}
	
	protected override void InitData()
	{
		Dictionary<int, ClerkData> clerkDic = gameMgr.GetClerkDic();
		dataList.Clear();
		foreach (ClerkData cda in clerkDic.Values) {
			// memberList must already be set by ShowList, otherwise Contains is called on null.
			if(cda != mgrCDA && !memberList.Contains(cda) && cda.IsInStore && !cda.IsRest){
				dataList.Add(cda);
			}
		}

		// Same rounding as the base list: 7 eligible clerks give 2 pages.
		totalPage = Mathf.CeilToInt((float)dataList.Count / pageCount);
		
		SetCurrPage(1);
	}

	protected override void RenderItem (ClerkListDesignMemberItemUI item, BaseVO data)
	{
		base.RenderItem (item, data);

		// The bonus colouring runs after the base rendering, so it reflects rateDic for each row.
		item.RenderAddition(rateDic);
	}
	
	protected override void OnBtnConfirmClickHandle ()
	{
		base.OnBtnConfirmClickHandle ();
		
		// After the base confirm handling runs, the picker closes itself.
		HideList();
	}
}
