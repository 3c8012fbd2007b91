/*
 * Shows a paged list of the finance cards the player holds that match one card type, with the card
 * currently in use, if any, placed first and marked as using. ShowList stores the type and the
 * in-use card, then opens the list. InitData, RenderItem and SetSelectItem all read those stored
 * values. The action button's style and text change depending on whether the selected card is the
 * one in use.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreOfficeFinanceCardListUI : CommonBaseListUI<StoreOfficeFinanceCardListItemUI>
{

    private static StoreOfficeFinanceCardListUI _Instance;
    /// <summary>
    /// Created on first access and reused after that.
    /// </summary>
    public static StoreOfficeFinanceCardListUI Instance { get { if (_Instance == null){_Instance = new StoreOfficeFinanceCardListUI();} return _Instance; } }

    private FinanceCardType type;

    private FinanceCardVO useCard;

    public void ShowList(FinanceCardType _type,FinanceCardVO _useCard)
    {
        // Stored before ShowList() because the overrides below read these fields.
        type = _type;
        useCard = _useCard;
        ShowList();
        SetInfoBtnactive(false);
    }

    protected override void InitList()
    {
        listUI = CommonSignNormalSizeListUI.Instance;
        pageCount = 6;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        listTitle = configMgr.gameTextDic["16_32"];
        listDesc = configMgr.gameTextDic["16_33"];
        listTips = configMgr.gameTextDic["16_34"];
    }

    protected override void InitData()
    {
        dataList.Clear();
        // The in-use card goes first, so it leads the first page.
        if(useCard!=null)
        {
            dataList.Add(useCard);
        }
        List<int> hasList = BaseSingle<OfficeFinanceExecuteManager>.GetInstance().GetFinanceCardList();
        ConfigManager mgr = BaseSingle<ConfigManager>.GetInstance();
        foreach (var item in hasList)
        {
            FinanceCardVO vo = mgr.GetFinanceCardVO(item);
            // Cards of any other type are left out.
            if(vo.type==type)
            {
                dataList.Add(vo);
            }
        }
        // Rounds up. For example, 13 cards at 6 per page gives 13/6 = 2.17, which becomes 3 pages,
        // and 0 cards gives 0 pages.
        totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
        SetCurrPage(1);
    }

    protected override void RenderItem(StoreOfficeFinanceCardListItemUI item, BaseVO data)
    {
        base.RenderItem(item, data);
        // This is a reference comparison, so only the same object as useCard is marked as using.
        if(data==useCard)
        {
            item.SetUsing(true);
        }
        else
        {
            item.SetUsing(false);
        }   
    }

    protected override void SetSelectItem(StoreOfficeFinanceCardListItemUI item)
    {
        base.SetSelectItem(item);
        if(selectItem!=null)
        {
            // The in-use card gets the orange style and one label, and any other card gets the
            // green style and another.
            if(selectItem.fcVO==useCard)
            {
                listUI.SetButtonStyle(CommonListBittonStyle.orange);
                listUI.SetButtonText(configMgr.gameTextDic["c_18"]);
            }
            else
            {
                listUI.SetButtonStyle(CommonListBittonStyle.green);
                listUI.SetButtonText(configMgr.gameTextDic["b_20"]);
            }
        }
    }

    public override void HideList()
    {
        base.HideList();
        // Clears the in-use card when the list closes.
        useCard = null;
    }


}
