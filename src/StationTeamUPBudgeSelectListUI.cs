/*
 * Lists every station budget from the config for the team leader to pick, with title, description
 * and tips taken from the game text table. Locked budgets can't be selected, and confirm is
 * enabled only when the player holds at least the selected budget in StoreCurrencyType.金钱;
 * confirming hides the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


/// <summary>
/// 4.1余罪---队长使用的预算挑选ui
/// </summary>
public class StationTeamUPBudgeSelectListUI : CommonBaseListUI<StationTeamUPBudgetSelectItemUI>
{
    /// <summary>
    /// Lazily created single instance shared by every caller of Instance.
    /// </summary>
    private static StationTeamUPBudgeSelectListUI _Instance;
    public static StationTeamUPBudgeSelectListUI Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new StationTeamUPBudgeSelectListUI();
            }
            return _Instance;
        }

    }
    
    public override void ShowList()
    {
        base.ShowList();
        
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        listTitle = configMgr.gameTextDic["16_23"];
        listDesc = configMgr.gameTextDic["16_24"];
        listTips = configMgr.gameTextDic["16_25"];
    }


    protected override void InitData()
    {
        Dictionary<int, StationBudgetInfoVO> SBIDic = BaseSingle<ConfigManager>.GetInstance().stationBudgetInfoDic;
     
        dataList.Clear();
        foreach (StationBudgetInfoVO sbiVO in SBIDic.Values)
        {
            dataList.Add(sbiVO);
        }

        // Rounds up, so 19 budgets at 9 per page give 3 pages.
        totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
        SetCurrPage(1);
    }

    protected override void InitList()
    {
        listUI = CommonSignSmallSizeListUI.Instance;
        pageCount = 9;
    }


    protected override void SetSelectItem(StationTeamUPBudgetSelectItemUI item)
    {
        // A locked item returns before the base call, leaving the current selection and buttons
        // unchanged.
        if(item != null)
        {
            if (item.IsLock())
            {
                return;
            }
        }

        base.SetSelectItem(item);

        SetInfoBtnactive(false);
        if (selectItem != null)
        {
           
            // Confirm follows affordability: enabled only if HasStoreCurrency reports enough money
            // for this budget.
            if (BaseSingle<GameManager>.GetInstance().HasStoreCurrency(StoreCurrencyType.金钱, selectItem.sbiVO.budget))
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
        base.OnBtnConfirmClickHandle();
        HideList();
    }  
}
