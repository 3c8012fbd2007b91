/*
 * Singleton clerk picker shown before the fair, built on the generic clerk list with train-item
 * rows. ShowList(list) stores a list of clerk ids to exclude and then runs the base ShowList.
 * InitData keeps only clerks that are not travelling, not resting and not excluded, then works out
 * the page count and goes to page 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;



public class FairPrepareClerkListUI : ClerkBaseListUI<StoreOfficeHRClerkListTrainItemUI>
{
    private static FairPrepareClerkListUI _Instance;
    /// <summary>
    /// The instance is created on first access and hidden at once, so the first real use starts
    /// from a hidden list.
    /// </summary>
    public static FairPrepareClerkListUI Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new FairPrepareClerkListUI();
                _Instance.HideList();
            }
            return _Instance;
        }
    }

    private List<int> filterList;

    protected override void RenderUIText()
    {
        base.RenderUIText();
        listTitle = configMgr.gameTextDic["16_10"];
        listDesc = configMgr.gameTextDic["16_11"];
        listTips = "";
    }

    public void ShowList(List<int> list)
    {
        // InitData calls filterList.Contains with no null check, so this overload is the way to
        // supply it. Pass an empty list to exclude nobody.
        filterList = list;
        ShowList();
    }

    protected override void InitData()
    {
        Dictionary<int, ClerkData> dic = BaseSingle<GameManager>.GetInstance().GetClerkDic();

        dataList.Clear();
        foreach (ClerkData da in dic.Values)
        {
            if (!da.IsTravel && !filterList.Contains(da.id) && !da.IsRest)
            {
                dataList.Add(da);
            }
        }

        // Float division rounds partial pages up. For example, 10 clerks with pageCount 4 give
        // ceil(2.5) = 3 pages, and zero clerks give 0 pages.
        totalPage = Mathf.CeilToInt((float)dataList.Count / (float)pageCount);
        SetCurrPage(1);
    }

    protected override void RenderItem(StoreOfficeHRClerkListTrainItemUI item, BaseVO data)
    {
        base.RenderItem(item, data);
        item.SetCompetence(true);
    }
}
