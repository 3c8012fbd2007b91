/*
 * Shows the office items the player owns in four read-only tabs keyed 6, 8, 7 and 9, six per page.
 * InitList creates tabDic before RenderUIText fills it with tab labels. InitData turns each owned
 * ID string from OfficeManager into its config VO and stores it in that tab's list from GetList.
 * ShowList builds the tabs, hides the info and confirm buttons and opens tab 6.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeProductListUI : CommonMultiListUI<StoreOfficeProductListItemUI>
{
	private static StoreOfficeProductListUI _Instance;
	public static StoreOfficeProductListUI Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = new StoreOfficeProductListUI();
			}
			return _Instance;
		}
	}
	private Dictionary<int, string> tabDic;

	protected override void InitList()
	{
		base.InitList();
		listUI = CommonMultiNormalSizeListUI.Instance;
		pageCount = 6;
		tabDic = new Dictionary<int, string>();
	}

	protected override void RenderUIText()
	{
		base.RenderUIText();
		// Cleared first because Dictionary.Add throws on a duplicate key, so a second RenderUIText
		// call would fail without it.
		tabDic.Clear();
		tabDic.Add(6, configMgr.gameTextDic["b_26"]);
		tabDic.Add(8, configMgr.gameTextDic["b_27"]);
		tabDic.Add(7, configMgr.gameTextDic["b_28"]);
		tabDic.Add(9, configMgr.gameTextDic["b_29"]);
		listTitle = configMgr.gameTextDic["16_70"];
		listDesc = "";
		listTips = configMgr.gameTextDic["16_71"];
	}

	protected override void InitData()
	{
		ConfigManager _config = BaseSingle<ConfigManager>.GetInstance();
		List<string> list = BaseSingle<OfficeManager>.GetInstance().GetHasFloorThemeList();
		// The keys passed to GetList must match the tabDic keys and the SetListType cases, or a
		// tab shows the wrong data or description.
		List<BaseVO> dataList = GetList(6);
		dataList.Clear();
		foreach (string item in list)
		{
			// int.Parse throws a FormatException if an ID string is not numeric.
			dataList.Add(_config.GetFloorThemeVO(int.Parse(item)));
		}
		list = BaseSingle<OfficeManager>.GetInstance().GetHasCaseBlueprintList();
		dataList = GetList(8);
		dataList.Clear();
		foreach (string item2 in list)
		{
			dataList.Add(_config.GetCaseBlueprintVO(int.Parse(item2)));
		}
		list = BaseSingle<OfficeManager>.GetInstance().GetHasTextbookList();
		dataList = GetList(7);
		dataList.Clear();
		foreach (string item3 in list)
		{
			dataList.Add(_config.GetTextbookVO(int.Parse(item3)));
		}
		list = BaseSingle<OfficeManager>.GetInstance().GetHasIdeaList();
		dataList = GetList(9);
		dataList.Clear();
		foreach (string item4 in list)
		{
			dataList.Add(_config.GetIdeaVO(int.Parse(item4)));
		}
	}

	public override void ShowList()
	{
		base.ShowList();
		InitListTab(tabDic);
		SetInfoBtnactive(false);
		listUI.btn_confirm.gameObject.SetActive(false);
		SetListType(6);
	}

	protected override void SetListType(int index)
	{
		base.SetListType(index);
		switch (index)
		{
		case 6:
			listUI.SetDesc(configMgr.gameTextDic["16_72"]);
			break;
		case 8:
			listUI.SetDesc(configMgr.gameTextDic["16_73"]);
			break;
		case 7:
			listUI.SetDesc(configMgr.gameTextDic["16_74"]);
			break;
		case 9:
			listUI.SetDesc(configMgr.gameTextDic["16_75"]);
			break;
		}
	}

	protected override void SetCurrPage(int p)
	{
		base.SetCurrPage(p);
		// Multiple pages show with parentheses, for example "(2/3)"; a single page shows "1/1"
		// without them.
		if (totalPage > 1)
		{
			listUI.pageUI.txt_page.text = "(" + currPage + "/" + totalPage + ")";
		}
		else
		{
			listUI.pageUI.txt_page.text = "1/1";
		}
	}

	/// <summary>
	/// Left empty so clicking a row selects nothing, which matches the hidden confirm button.
	/// </summary>
	protected override void SetSelectItem(StoreOfficeProductListItemUI item)
	{
	}
}
