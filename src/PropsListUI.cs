/*
 * Generic props list with tabs and sorting, for rows derived from PropsBaseListItemUI. It draws
 * into the shared CommonPropsListUI singleton and reuses that singleton's sort buttons. Tabs 1 and
 * 2 switch at once. Tab 3 first opens a filter popup and applies only when the filter confirms,
 * calling InitSearchData so subclasses can load the results. Each sort or tab change rebuilds
 * dataList from GetList(listType) and sorts it with the comparer for sortType. Selecting a row
 * drives the tips panel, the info button and the combo button. The info and combo actions hide the
 * list and show it again from the opened popup's OnHide event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PropsListUI<T> : CommonMultiListUI<T> where T:PropsBaseListItemUI
{
    /// <summary>
    /// Text color of the sort buttons that are not active; the active one is white.
    /// </summary>
    private Color sortColor = new Color(0f, 0.996f, 1f);

    /// <summary>
    /// Stays 0 until a sort button is clicked. SortDataList leaves GetList's order unchanged for
    /// any value other than 1 to 3.
    /// </summary>
    private int sortType;
    protected override void InitList()
    {
        base.InitList();
        listUI = CommonPropsListUI.Instance;
        // Nine rows per page; the page math in OnSelectItemInfoClick depends on this.
        pageCount = 9;
        sortBtnDic = CommonPropsListUI.Instance.sortBtnDic;
        tabDic = new Dictionary<int, string>();
        listType = 1;
    }

    private Dictionary<int, string> tabDic;
    private Dictionary<int, Button> sortBtnDic;

    private string btnText;

    protected override void RenderUIText()
    {
        base.RenderUIText();
        tabDic.Clear();
        tabDic.Add(1, configMgr.gameTextDic["b_24"]);
        tabDic.Add(2, configMgr.gameTextDic["b_25"]);
        tabDic.Add(3, "自\n定\n义");
        btnText = configMgr.gameTextDic["b_11"];
        // Registers the combo handler under its localized label, which SetSelectItem also uses to
        // enable or disable the button.
        opBarHandleDic.Add(btnText, OnBtnComboClickHandle);
    }

    public override void ShowList()
    {
        base.ShowList();
        InitListTab(tabDic);
    }

    public override void HideList()
    {
        base.HideList();
        // Each tab's cached list is emptied in place when the list hides.
        foreach (List<BaseVO> list in dataDic.Values)
        {
            list.Clear();
        }

        // The tips panel is a shared singleton, so it is hidden explicitly when the list closes.
        SetPanelTipsActive(false);
    }

    protected override void AddListener()
    {
        base.AddListener();
        sortBtnDic[1].onClick.AddListener(OnBtnSort1ClickHandle);
        sortBtnDic[2].onClick.AddListener(OnBtnSort2ClickHandle);
        sortBtnDic[3].onClick.AddListener(OnBtnSort3ClickHandle);
    }

    protected override void RemoveListener()
    {
        base.RemoveListener();
        sortBtnDic[1].onClick.RemoveListener(OnBtnSort1ClickHandle);
        sortBtnDic[2].onClick.RemoveListener(OnBtnSort2ClickHandle);
        sortBtnDic[3].onClick.RemoveListener(OnBtnSort3ClickHandle);
    }

    #region Handle

    private void OnBtnSort1ClickHandle()
    {
        // Clicking the sort that is already active is ignored; otherwise the list is re-sorted and
        // goes back to page 1.
        if (sortType != 1)
        {
            SetSortType(1);
            SetCurrPage(1);
        }
    }


    private void OnBtnSort2ClickHandle()
    {
        if (sortType != 2)
        {
            SetSortType(2);
            SetCurrPage(1);
        }
    }

    private void OnBtnSort3ClickHandle()
    {
        if (sortType != 3)
        {
            SetSortType(3);
            SetCurrPage(1);
        }
    }

    protected void SetSortType(int type)
    {
        sortType = type;
        foreach (int index in sortBtnDic.Keys)
        {
            if (index == type)
            {
                sortBtnDic[index].transform.Find("Text").GetComponent<Text>().color = Color.white;
            }
            else
            {
                sortBtnDic[index].transform.Find("Text").GetComponent<Text>().color = sortColor;
            }
        }

        SortDataList();
    }

    private void OnBtnComboClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (selectItem != null&&selectItem.pVO!=null)
        {
            // The list stays hidden while the combo popup is open and comes back from the OnHide
            // listener added below.
            listUI.HideUI();

            PropsComboDicUI.ShowPropsComboDicUI(selectItem.pVO.id);
            PropsComboDicUI.OnHide.AddListener(
            delegate (EventData e)
            {
                listUI.ShowUI();
            }
        );
        }
    }

    protected override void OnSelectItemInfoClick()
    {
        if (selectItem != null && selectItem.pVO != null)
        {
            listUI.HideUI();

            // Passes the current list, converted by GetSpiList, so the info popup can move between
            // its entries.
            StorePropsInfoUI.ShowPropsInfoUI(BaseSingle<GameManager>.GetInstance().GetStorePropsInfoData(selectItem.pVO.id),false,GetSpiList());
            StorePropsInfoUI.OnHide.AddListener(
            delegate (EventData e)
            {
                // Turns the index picked in the info popup back into a page and a row. With
                // pageCount 9, index 20 gives page 20 / 9 + 1 = 3 and row 20 % 9 = 2.
                int index = StorePropsInfoUI.GetSelectIndex();
                SetCurrPage(index / pageCount + 1);
                SetSelectItem(listUI.GetItemEntity<T>(index % pageCount));
                listUI.ShowUI();
            }
        );
        }
    }

    private List<StorePropsInfoData> GetSpiList()
    {
        List<StorePropsInfoData> list = new List<StorePropsInfoData>();

        foreach (BaseVO vo in dataList)
        {
            // Each entry is cast with as, so anything that is not a StorePropsInfoData becomes a
            // null entry.
            list.Add(vo as StorePropsInfoData);
        }

        return list;
    }
    #endregion

    protected override void SetSelectItem(T item)
    {
        base.SetSelectItem(item);
        // pVO is checked too, so a row with no prop counts as no selection.
        if (selectItem != null&&selectItem.pVO!=null)
        {
            SetPanelTipsActive(true);
            SetInfoBtnactive(true);

            opBarUI.SetButtonActive(btnText, true);
        }
        else
        {
            SetPanelTipsActive(false);
            SetInfoBtnactive(false);

            opBarUI.SetButtonActive(btnText, false);
        }
    }

    protected virtual void SetPanelTipsActive(bool boo)
    {
        PanelTipsPropsUI tisUI = PanelTipsPropsUI.Instance;
        if (boo)
        {
            tisUI.ShowUI();

            // The shared tips panel is moved under this list's container only when it sits
            // somewhere else, and its position is reset.
            if (tisUI.parent != (listUI as CommonPropsListUI).PanelTipsCon)
            {
                tisUI.SetParent((listUI as CommonPropsListUI).PanelTipsCon);
                tisUI.transfrom.anchoredPosition = Vector2.zero;
            }

            StorePropsInfoData spiDA = BaseSingle<GameManager>.GetInstance().GetStorePropsInfoData(selectItem.pVO.id);
            tisUI.SetData(spiDA);
        }
        else
        {
            tisUI.HideUI();
        }
    }

    protected override void SetListType(int index)
    {
        listType = index;
        // For the custom tab, listType is set and the list hidden first. The data load, sorting
        // and base tab switch wait for the filter to confirm.
        if (index == 3)
        {
            listUI.gameObject.SetActive(false);
            PropsFilterUI.ShowPropsFilterUI();
            PropsFilterUI.OnConfirm.AddListener(
                delegate (EventData e)
                {
                    listUI.gameObject.SetActive(true);
                    InitSearchData();
                    SortDataList();
                    base.SetListType(index);
                }
                );
        }
        else
        {
            // dataList is rebuilt and sorted before the base tab switch runs.
            SortDataList();
            base.SetListType(index);
        }
    }

    protected virtual void InitSearchData()
    {

    }

    private void SortDataList()
    {
        dataList = GetList(listType);

        switch (sortType)
        {
            case 1:
                // List.Sort reorders dataList in place using the CommonPropsListUI comparer for
                // the chosen sort.
                dataList.Sort(CommonPropsListUI.CompareProps1);
                break;
            case 2:
                dataList.Sort(CommonPropsListUI.CompareProps2);
                break;
            case 3:
                dataList.Sort(CommonPropsListUI.CompareProps3);
                break;
        }
    }
}
