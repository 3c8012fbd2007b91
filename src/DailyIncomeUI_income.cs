/*
 * Shows the day's sales income and the top three goods by that day's sale profit. RenderPanel
 * writes the total, ranks every entry of GameManager's store goods dictionary with
 * CompareSaleRank, fills the rank rows in order and blanks the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DailyIncomeUI_income : BaseCustomUI
{

    //================================================
    private Text txt_title;
    private Text txt_income;
    /// <summary>
    /// Three fixed rows, found once by the child names rank1 to rank3.
    /// </summary>
    private List<Transform> rankList;

    public DailyIncomeUI_income(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_title = transfrom.Find("title").Find("txt_title").GetComponent<Text>();
        txt_income = transfrom.Find("txt_income").GetComponent<Text>();
        rankList = new List<Transform>();
        for (int i = 1; i <= 3; i++)
        {
            rankList.Add(transfrom.Find("rank" + i));
        }
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["10_2"];
    }
    public void RenderPanel()
    {
        txt_income.text = "+" + BaseSingle<GameManager>.GetInstance().GetTodayIncomeData().propsProfit;

        List<StorePropsInfoData> list = new List<StorePropsInfoData>(BaseSingle<GameManager>.GetInstance().GetStorePropsInfoDic().Values);
        // CompareSaleRank orders ascending, so Reverse puts the best first: higher profit, then
        // higher count, then lower id. For example, two tied goods with ids 3 and 7 show 3 first.
        // Null entries end up last.
        list.Sort(CompareSaleRank);
        list.Reverse();
        int index = 0;
        StorePropsInfoData data;
        Transform itemRect;
        for(int i = 0, length = Mathf.Min(3, list.Count); i < length; i++)
        {
            data = list[i];
            // Profit is the first key of the descending order, so the first non-positive profit
            // means every later entry is also non-positive, and ranking stops.
            if (data.oneDaySaleProfit <= 0) break;
            itemRect = rankList[i];
            itemRect.Find("txt_content").GetComponent<Text>().text = data.pVO.name + " × " + data.oneDaySaleCount + "件";
            itemRect.Find("txt_value").GetComponent<Text>().text = "+" + data.oneDaySaleProfit;
            index++;
        }

        // Rows from the first unfilled one onward get empty text, so a reused panel shows no stale
        // ranks.
        for (int i = index; i < rankList.Count; i++)
        {
            itemRect = rankList[i];
            itemRect.Find("txt_content").GetComponent<Text>().text = "";
            itemRect.Find("txt_value").GetComponent<Text>().text = "";
        }
    }

    public int CompareSaleRank(StorePropsInfoData x, StorePropsInfoData y)
    {
        // Null sorts below any entry; two nulls are equal.
        if (x == null)
        {
            if (y == null) return 0;
            else return -1;
        }
        else
        {
            if (y == null) return 1;
        }
        int retval = x.oneDaySaleProfit.CompareTo(y.oneDaySaleProfit);
        if (retval == 0) retval = x.oneDaySaleCount.CompareTo(y.oneDaySaleCount);
        if (retval == 0) retval = y.id.CompareTo(x.id);
        return retval;
    }
}
