/*
 * Manages the four region entries "Region1" to "Region4" of the PR map and keeps track of which
 * one is selected. RenderPanel fills the entries in order from OfficeAdvExecuteManager's list,
 * hides the unused ones and selects the first entry. Selecting an entry raises onSearchRateChange
 * with a null payload. GetAdvData and GetSearchRate read from the selected entry, using the
 * manager that RenderPanel stored.
 */
using System.Collections.Generic;
using UnityEngine;


public class StoreOfficePRRegionMapRegionUI : BaseCustomUI
{
    public EventDispatcher<EventData> onSearchRateChange;

    List<StoreOfficePRRegionMapItemUI> itemList;

    StoreOfficePRRegionMapItemUI selectItem;

    ClerkData mgrCDA;

    public StoreOfficePRRegionMapRegionUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        itemList = new List<StoreOfficePRRegionMapItemUI>();
        // The loop is fixed to four children, named Region1 through Region4.
        for(int i = 1; i <= 4; i++)
        {
            itemList.Add(new StoreOfficePRRegionMapItemUI(transfrom.Find($"Region{i}").gameObject));
        }

        onSearchRateChange = new EventDispatcher<EventData>();
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        // Clears the existing click listeners first, so that showing the panel again does not
        // stack a second handler on each button.
        RemoveListener();
        foreach (var item in itemList)
        {
            AddItemListener(item);
        }
    }

    protected override void RemoveListener()
    {
        foreach (var item in itemList)
        {
            // Uses RemoveAllListeners, so this removes every click handler on the item buttons,
            // not only those added here.
            item.btn.onClick.RemoveAllListeners();
        }
    }

    public void RenderPanel(ClerkData _mgrCDA)
    {
        mgrCDA = _mgrCDA;

        List<StoreOfficeAdvData> advList = BaseSingle<OfficeAdvExecuteManager>.GetInstance().GetAdvDataList();
        StoreOfficePRRegionMapItemUI item;
        for (int i = 0; i < itemList.Count; i++)
        {
            item = itemList[i];
            // With two adv entries, for example, items 0 and 1 are shown and filled, and items 2
            // and 3 are hidden.
            if(i < advList.Count)
            {
                item.ShowUI();
                item.SetData(advList[i], mgrCDA);
            }
            else
            {
                item.HideUI();
            }
        }

        SetSelectItem(itemList[0]);
    }

    void AddItemListener(StoreOfficePRRegionMapItemUI item)
    {
        item.btn.onClick.AddListener(() => {
            UITools.PlayBtnClickSFX();
            // A click on the entry that is already selected only plays the sound; it does not
            // raise the event again.
            if (selectItem != item)
            {
                SetSelectItem(item);
            }
        });
    }

    void SetSelectItem(StoreOfficePRRegionMapItemUI item)
    {
        if(selectItem != null)
        {
            selectItem.SetSelect(false);
        }
        // The selection highlight moves: the previous entry is unmarked, and the event is raised
        // only when the new entry is not null.
        selectItem = item;
        if(selectItem != null)
        {
            selectItem.SetSelect(true);
            onSearchRateChange.Dispatcher(null);
        }
    }

    public StoreOfficeAdvData GetAdvData()
    {
        return selectItem.advDA;
    }

    public int GetSearchRate()
    {
        StoreOfficeAdvData advDA = selectItem.advDA;
        // Uses the manager passed to the last RenderPanel call together with the selected entry's
        // data.
        return ClerkFormulaUtility.Get发现潜在客户机率(mgrCDA, advDA);
    }
}
