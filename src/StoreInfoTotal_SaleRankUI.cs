using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 销量排行UI: the best-selling signed goods of this game by total sales. Built by
/// StoreInfoTotalUI on its "saleRank" child, whose rows are named rank1, rank2, ...
/// </summary>
public class StoreInfoTotal_SaleRankUI : BaseCustomUI
{
    /// <summary>
    /// 排行显示数量
    /// </summary>
    int rankCount = 5;

    private List<Transform> rankList;

    public StoreInfoTotal_SaleRankUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();
        rankList = new List<Transform>();
        RectTransform con = GetComponentByChild<RectTransform>("rankCon");
        for (int i = 1; i <= rankCount; i++)
        {
            rankList.Add(con.Find("rank" + i));
        }
    }

    public override void ShowUI()
    {
        base.ShowUI();
        RenderPanel();
    }

    private void RenderPanel()
    {
        List<StorePropsInfoData> list = new List<StorePropsInfoData>(GameManager.GetInstance().GetStorePropsInfoDic().Values);
        list.Sort(CompareSaleRank);

        int index = 0;
        Transform itemRect;
        for (int i = 0; i < list.Count && index < rankList.Count; i++)
        {
            StorePropsInfoData data = list[i];
            // Sorted by sales, so the first good never sold ends the ranking.
            if (data.totalSaleCount <= 0) break;
            itemRect = rankList[index];
            itemRect.gameObject.SetActive(true);
            itemRect.Find("txt_rank").GetComponent<Text>().text = (index + 1).ToString();
            itemRect.Find("txt_content").GetComponent<Text>().text = data.pVO.ColorName;
            itemRect.Find("txt_value").GetComponent<Text>().text = data.totalSaleCount.ToString();
            index++;
        }

        // Unused rows are hidden so an earlier ranking does not stay on screen.
        for (int i = index; i < rankList.Count; i++)
        {
            rankList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Most sold first; ties by today's sales, then by lower id.
    /// </summary>
    private int CompareSaleRank(StorePropsInfoData x, StorePropsInfoData y)
    {
        int retval = y.totalSaleCount.CompareTo(x.totalSaleCount);
        if (retval == 0) retval = y.oneDaySaleCount.CompareTo(x.oneDaySaleCount);
        if (retval == 0) retval = x.id.CompareTo(y.id);
        return retval;
    }
}
