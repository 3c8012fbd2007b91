/*
 * Shows today's costs in a panel. InitUI caches each row's name and value texts under the content
 * child, and RenderUIText fills the fixed row names from the game text table. Every ShowUI
 * re-reads today's income record, so the numbers are current each time the panel opens. The tax
 * row's name is written in RenderPanel rather than RenderUIText because it embeds the current
 * effective rate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 支出统计UI: today's costs by kind, read live from today's income record (same rows as
/// DailyIncomeUI_cost). Built by StoreInfoTotalUI on its "Cost" child, which also holds "txt_2".
/// </summary>
public class StoreInfoTotal_CostUI : BaseCustomUI
{
    private Text txt_totalCost;
    private Text purchaseCost_name;
    private Text purchaseCost_value;
    private Text caseMaintainCost_name;
    private Text caseMaintainCost_value;
    private Text clerkCost_name;
    private Text clerkCost_value;
    private Text rentCost_name;
    private Text rentCost_value;
    private Text taxCost_name;
    private Text taxCost_value;

    public StoreInfoTotal_CostUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();
        txt_totalCost = GetComponentByChild<Text>("txt_totalCost");

        // Each cost row is found by name under content; a missing row or text child fails with a
        // null reference in the lines below.
        RectTransform content = GetComponentByChild<RectTransform>("content");
        //进货
        purchaseCost_name = content.Find("purchaseCost").Find("txt_name").GetComponent<Text>();
        purchaseCost_value = content.Find("purchaseCost").Find("txt_value").GetComponent<Text>();
        //陈列架维护
        caseMaintainCost_name = content.Find("caseMaintainCost").Find("txt_name").GetComponent<Text>();
        caseMaintainCost_value = content.Find("caseMaintainCost").Find("txt_value").GetComponent<Text>();
        //店员工资
        clerkCost_name = content.Find("clerkCost").Find("txt_name").GetComponent<Text>();
        clerkCost_value = content.Find("clerkCost").Find("txt_value").GetComponent<Text>();
        //租金
        rentCost_name = content.Find("rentCost").Find("txt_name").GetComponent<Text>();
        rentCost_value = content.Find("rentCost").Find("txt_value").GetComponent<Text>();
        //营业税
        taxCost_name = content.Find("taxCost").Find("txt_name").GetComponent<Text>();
        taxCost_value = content.Find("taxCost").Find("txt_value").GetComponent<Text>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        purchaseCost_name.text = configMgr.gameTextDic["10_4"];
        caseMaintainCost_name.text = configMgr.gameTextDic["10_5"];
        clerkCost_name.text = configMgr.gameTextDic["10_6"];
        rentCost_name.text = configMgr.gameTextDic["10_7"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        RenderPanel();
    }

    private void RenderPanel()
    {
        StoreIncomeData currIncomeData = GameManager.GetInstance().GetTodayIncomeData();

        // The total is wrapped in red rich-text color tags and followed by a slash and the c_50
        // text.
        txt_totalCost.text = "<color=#ff0000>-" + currIncomeData.TotalCost + "</color>/" + configMgr.gameTextDic["c_50"];
        // Every cost value is shown as a minus sign in front of the stored number.
        purchaseCost_value.text = "-" + currIncomeData.propsCost;
        caseMaintainCost_value.text = "-" + currIncomeData.CaseRent;
        clerkCost_value.text = "-" + currIncomeData.ClerkSalary;
        rentCost_value.text = "-" + currIncomeData.FloorRent;
        // The rate shown is the clamped effective rate, as in the daily report.
        float taxRate = currIncomeData.GetTaxInfoVO().taxRate;
        // Store effects may adjust the rate through the ref argument before the clamp: a base of
        // 0.1 raised to 1.2 by effects is shown as 95.00.
        StoreEffectExecuteManager.GetInstance().Get总税费变化(ref taxRate);
        taxRate = Mathf.Clamp(taxRate, 0f, 0.95f);
        // The rate is shown as a percent with two decimals, so 0.123 becomes 12.30, replacing the
        // [value] marker.
        taxCost_name.text = configMgr.gameTextDic["10_8"].Replace("[value]", (taxRate * 100).ToString("f2"));
        taxCost_value.text = "-" + currIncomeData.Tax;
    }
}
