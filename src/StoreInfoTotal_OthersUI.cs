/*
 * Shows the store's money, coins, total sales and day count. Row texts are cached once in InitUI,
 * labels come from the game text table, and the values are read again from GameManager on every
 * ShowUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 其他统计UI: the store's holdings and running totals. Built by StoreInfoTotalUI on its
/// "Others" child, which also holds "txt_3".
/// </summary>
public class StoreInfoTotal_OthersUI : BaseCustomUI
{
    private Text money_name;
    private Text money_value;
    private Text coin_name;
    private Text coin_value;
    private Text sale_name;
    private Text sale_value;
    private Text day_name;
    private Text day_value;

    public StoreInfoTotal_OthersUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();
        // Rows are looked up by name under content; any missing child fails with a null reference
        // in the lines below.
        RectTransform content = GetComponentByChild<RectTransform>("content");
        //金钱
        money_name = content.Find("money").Find("txt_name").GetComponent<Text>();
        money_value = content.Find("money").Find("txt_value").GetComponent<Text>();
        //铜钱
        coin_name = content.Find("coin").Find("txt_name").GetComponent<Text>();
        coin_value = content.Find("coin").Find("txt_value").GetComponent<Text>();
        //总销量
        sale_name = content.Find("saleCount").Find("txt_name").GetComponent<Text>();
        sale_value = content.Find("saleCount").Find("txt_value").GetComponent<Text>();
        //营业天数
        day_name = content.Find("day").Find("txt_name").GetComponent<Text>();
        day_value = content.Find("day").Find("txt_value").GetComponent<Text>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        money_name.text = configMgr.gameTextDic["22_87"];
        coin_name.text = configMgr.gameTextDic["22_88"];
        sale_name.text = configMgr.gameTextDic["22_89"];
        day_name.text = configMgr.gameTextDic["22_90"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // Values are refreshed on each show, so the panel reflects current totals rather than
        // those of its first opening.
        RenderPanel();
    }

    private void RenderPanel()
    {
        GameManager gm = GameManager.GetInstance();
        // Both currencies come from the same GetStoreCurrency call, told apart only by the
        // currency type.
        money_value.text = gm.GetStoreCurrency(StoreCurrencyType.金钱).ToString();
        coin_value.text = gm.GetStoreCurrency(StoreCurrencyType.铜钱).ToString();
        // Total sales is a running count read from GameManager, not from today's income record.
        sale_value.text = gm.TotalSaleCount.ToString();
        // Days are shown counting from 1, as in the income chart.
        day_value.text = (gm.GetCurrDay() + 1).ToString();
    }
}
