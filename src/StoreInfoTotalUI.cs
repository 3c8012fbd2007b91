/*
 * Shows a store summary made of four sub-panels built from the Income, Cost, Others and saleRank
 * children, and passes ShowUI and HideUI on to each. The income sub-panel reads the store income
 * history from GameManager on every show and draws up to ten of the newest days as bars: today
 * uses its live Turnover, earlier days their FixedTurnover. Bars are scaled against the spread
 * between the largest positive and the most negative value, and the record container is shifted so
 * its baseline sits at the zero level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商品信息整体查看UI
/// </summary>
public class StoreInfoTotalUI : BaseCustomUI
{
    public static StoreInfoTotalUI GetNewEntity()
    {
        return UITools.GetUIEntity<StoreInfoTotalUI>("StoreInfoTotalUI");
    }

    public StoreInfoTotalUI(GameObject _assets) : base(_assets) { }


    /// <summary>
    /// The section titles are looked up inside the sub-panels' own transforms, so those panels must
    /// be created first.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        incomeUI = new StoreInfoTotal_IncomeUI(transfrom.Find("Income").gameObject);
        costUI = new StoreInfoTotal_CostUI(transfrom.Find("Cost").gameObject);
        othersUI = new StoreInfoTotal_OthersUI(transfrom.Find("Others").gameObject);
        saleRankUI = new StoreInfoTotal_SaleRankUI(transfrom.Find("saleRank").gameObject);

        txt_1 = incomeUI.transfrom.Find("txt_1").GetComponent<Text>();
        txt_2 = costUI.transfrom.Find("txt_2").GetComponent<Text>();
        txt_3 = othersUI.transfrom.Find("txt_3").GetComponent<Text>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["22_81"];
        txt_2.text = configMgr.gameTextDic["22_82"];
        txt_3.text = configMgr.gameTextDic["22_83"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        incomeUI.ShowUI();
        costUI.ShowUI();
        othersUI.ShowUI();
        saleRankUI.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
        incomeUI.HideUI();
        costUI.HideUI();
        othersUI.HideUI();
        saleRankUI.HideUI();
    }

    #region private fields

    StoreInfoTotal_IncomeUI incomeUI;
    StoreInfoTotal_CostUI costUI;
    StoreInfoTotal_OthersUI othersUI;
    StoreInfoTotal_SaleRankUI saleRankUI;

    Text txt_1;
    Text txt_2;
    Text txt_3;

    #endregion
}

/// <summary>
/// 进账统计UI
/// </summary>
public class StoreInfoTotal_IncomeUI : BaseCustomUI
{
    /// <summary>
    /// 需要显示账目计数
    /// </summary>
    int itemCount = 10;

    RectTransform record;

    List<Text> txtList;
    List<RectTransform> itemList;
    Text txt_totalIncome;

    List<StoreIncomeData> dataList;

    int maxTurnover, minTurnover;

    public StoreInfoTotal_IncomeUI(GameObject _assets) : base(_assets) { }


    /// <summary>
    /// Expects children txt0 to txt9 under txtCon and item0 to item9 under record/itemCon, one of
    /// each per itemCount slot.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        txtList = new List<Text>();
        RectTransform con = GetComponentByChild<RectTransform>("txtCon");
        for (int i = 0; i < itemCount; i++)
        {
            txtList.Add(UIUtility.GetComponentByChild<Text>(con, "txt" + i));
        }

        itemList = new List<RectTransform>();
        record = GetComponentByChild<RectTransform>("record");
        con = UIUtility.GetComponentByChild<RectTransform>(record, "itemCon");
        for (int i = 0; i < itemCount; i++)
        {
            itemList.Add(UIUtility.GetComponentByChild<RectTransform>(con, "item" + i));
        }

        txt_totalIncome = GetComponentByChild<Text>("txt_totalIncome");
    }

    public override void ShowUI()
    {
        base.ShowUI();
        RenderPanel();
    }

    public override void HideUI()
    {
        base.HideUI();
    }


    /// <summary>
    /// Walks the history from the newest entry backwards, at most itemCount entries, tracking the
    /// largest positive value and the most negative one; minTurnover starts at 0, so it never rises
    /// above zero. temp2 keeps today's Turnover and stays 0 when no entry has today's date, which
    /// then shows as a white 0.
    /// </summary>
    private void RenderPanel()
    {
        int currDate = GameManager.GetInstance().GetCurrDay();
        dataList = GameManager.GetInstance().GetStoreIncomeList();
        maxTurnover = 0;
        minTurnover = 0;
        int temp = 0, temp2 = 0;
        int count = 0;
        for (int i = dataList.Count - 1; i >= 0; i--)
        {
            StoreIncomeData sid = dataList[i];
            if (currDate == sid.date)
            {
                temp = sid.Turnover;
                temp2 = sid.Turnover;
            }
            else
            {
                temp = sid.FixedTurnover;
            }
            if (temp > 0)
            {
                maxTurnover = Mathf.Max(maxTurnover, temp);
            }
            else
            {
                minTurnover = Mathf.Min(minTurnover, temp);
            }

            count++;
            if (count >= itemCount)
            {
                break;
            }
        }
        // Runs after the range scan because it reads maxTurnover and minTurnover.
        UpdateHorizontalLine();

        if (temp2 > 0)
        {
            txt_totalIncome.text = "<color=#00ff00>+" + temp2 + "</color>/" + configMgr.gameTextDic["c_50"];
        }
        else if (temp2 < 0)
        {
            txt_totalIncome.text = "<color=#ff0000>" + temp2 + "</color>/" + configMgr.gameTextDic["c_50"];
        }
        else
        {
            txt_totalIncome.text = "<color=#ffffff>" + temp2 + "</color>/" + configMgr.gameTextDic["c_50"];
        }
    }

    //更新进账账目横线
    private void UpdateHorizontalLine()
    {
        // The record container spans y = -60 to 60 and is raised by the negative share of the
        // range: with max 300 and min -100, distance is 400 and y = -60 + 120 * 100 / 400 = -30.
        // With no negative values it stays at -60.
        int distance = maxTurnover - minTurnover;
        Vector2 pos = record.anchoredPosition;
        if (distance == 0)
        {
            pos.y = -60f;
        }
        else
        {
            pos.y = -60f + 120f * Mathf.Abs(minTurnover) / distance;
        }
        record.anchoredPosition = pos;

        Vector3 scale;
        int turnover;
        int currDate = GameManager.GetInstance().GetCurrDay();
        // Slot itemCount - 1 shows the newest entry and lower slots go back in time; with 3
        // entries, slots 7, 8 and 9 show entries 0, 1 and 2, and slots 0 to 6 are hidden.
        for (int i = itemCount - 1; i >= 0; i--)
        {
            if (itemCount - i > dataList.Count)
            {
                itemList[i].gameObject.SetActive(false);
                txtList[i].gameObject.SetActive(false);
            }
            else
            {
                itemList[i].gameObject.SetActive(true);
                txtList[i].gameObject.SetActive(true);
                txtList[i].color = Color.white;

                StoreIncomeData sid = dataList[dataList.Count - (itemCount - i)];
                if (currDate == sid.date)
                {
                    // Today is labelled with text key 10_10; past days are labelled date + 1.
                    txtList[i].text = configMgr.gameTextDic["10_10"];
                    turnover = sid.Turnover;
                }
                else
                {
                    txtList[i].text = (sid.date + 1) + "";
                    turnover = sid.FixedTurnover;
                }

                scale = itemList[i].localScale;
                // Bar height is turnover / distance, so 300 in a 400 range gives 0.75 and -100
                // gives -0.25, a negative scale that draws the bar downward from the baseline;
                // positive bars get a fixed colour, negative bars red.
                if (turnover > 0)
                {
                    scale.y = turnover * 1f / distance;
                    UIUtility.GetComponentByChild<Image>(itemList[i], "Image").color = new Color(0, 1, 222 / 255f);
                }
                else if (turnover < 0)
                {
                    scale.y = turnover * 1f / distance;
                    UIUtility.GetComponentByChild<Image>(itemList[i], "Image").color = Color.red;
                }
                else
                {
                    // A zero day gets height 0 and keeps whatever colour its image already had.
                    scale.y = 0;
                }
                itemList[i].localScale = scale;
            }
        }
    }
}
