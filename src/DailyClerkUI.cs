/*
 * Fills the daily clerk panel from GameManager's clerk dictionary and collects the rest choices
 * made on it. RenderPanel sorts the clerks, binds each one to a pooled DailyClerkListItemUI taken
 * in index order from GetItem, and hides any pooled rows left over. ConfirmClerkRest then reads
 * the shown rows' toggles. Only when at least one clerk stays unticked does it copy every shown
 * toggle into that clerk's IsRest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyClerkUI : BaseUI, IDailyUIPanelUI
{
    public static DailyClerkUI GetNewEntity()
    {
        return UITools.GetUIEntity<DailyClerkUI>("DailyClerkUI");
    }

    //=====================================

    private Text txt_clerk;
    private Transform itemCon;
    /// <summary>
    /// Row pool kept across renders; entries are only added, never removed, and rows past the
    /// current clerk count stay hidden.
    /// </summary>
    private List<DailyClerkListItemUI> itemList;

    //=====================================
    public DailyClerkUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_clerk = this.transfrom.Find("txt_clerk").GetComponent<Text>();
        itemCon = this.transfrom.Find("scrView").Find("itemCon");

        itemList = new List<DailyClerkListItemUI>();
    }


    public void RenderPanel()
    {
        Dictionary<int, ClerkData> dicData = BaseSingle<GameManager>.GetInstance().GetClerkDic();
        // The header shows hired clerks over the maximum, e.g. "3/5".
        txt_clerk.text = dicData.Count + "/" + BaseSingle<GameManager>.GetInstance().MaxClerkCount;


        //员工面板
        int allCounts = 0;
        List<ClerkData> dicData2 = new List<ClerkData>(dicData.Values);
        dicData2.Sort(ComprisonClerk);
        foreach (var item in dicData2)
        {
            // GetItem is called with 0, 1, 2 in turn, which it relies on, since it adds at most
            // one new row per call.
            DailyClerkListItemUI itemUI = GetItem(allCounts);
            itemUI.ShowUI();
            itemUI.SetData(item);
            allCounts++;
        }

        // Rows beyond this render's count are hidden, which also clears their clerk reference.
        for (int i = allCounts; i < itemList.Count; i++)
        {
            itemList[i].HideUI();
        }
    }

    /// <summary>
    /// 员工排序比较器
    /// </summary>
    int ComprisonClerk(ClerkData x, ClerkData y)
    {
        // Sick clerks sort first; among equals, lower tiredFeedback comes first, so -6 is listed
        // before -2.
        if (x.IsSick && !y.IsSick) return -1;
        if (y.IsSick && !x.IsSick) return 1;
        return x.moodDA.tiredFeedback.CompareTo(y.moodDA.tiredFeedback);
    }

    /// <summary>
    /// 根据index找寻item
    /// </summary>
    DailyClerkListItemUI GetItem(int index)
    {
        DailyClerkListItemUI result;
        // An index equal to the pool size creates a new row and parents it under itemCon; a
        // smaller index reuses the existing row.
        if (index >= itemList.Count)
        {
            result = DailyClerkListItemUI.GetNewEntity(); 
            result.SetParent(itemCon);
            itemList.Add(result);
        }
        else
             result = itemList[index];
        return result;
    }

    /// <summary>
    /// 确定休假了
    /// </summary>
    public bool ConfirmClerkRest()
    {
        bool haveInProduct = false;
        foreach (var item in itemList)
        {
            // Hidden rows are skipped, since a hidden row's toggle keeps its last value and does
            // not stand for a clerk still working.
            if (item.isShow && !item.tog_rest.isOn)
            {
                haveInProduct = true;
                break;
            }
        }

        // If every shown row is ticked, the method returns false and no IsRest value changes, e.g.
        // three clerks all ticked are left untouched.
        if (haveInProduct)
        {
            foreach (var item in itemList)
            {
                if (item.isShow)
                    item.cDA.IsRest = item.tog_rest.isOn;
            }
        }

        return haveInProduct;
    }

}
