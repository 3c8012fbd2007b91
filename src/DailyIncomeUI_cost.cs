/*
 * Shows the day's cost breakdown. InitUI finds a name text and a value text for each of five cost
 * rows, plus the total. RenderUIText sets the fixed labels from the game text table. RenderPanel
 * writes the amounts from GameManager's current income data, each with a leading minus sign.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyIncomeUI_cost : BaseCustomUI
{
    private Text txt_title;
    private Text txt_cost;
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

    public DailyIncomeUI_cost(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_title = transfrom.Find("title").Find("txt_title").GetComponent<Text>();
        txt_cost = transfrom.Find("txt_cost").GetComponent<Text>();

        Transform content = transfrom.Find("content");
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
        // The tax row's name is not set here because it embeds the rate, so RenderPanel sets it.
        txt_title.text = configMgr.gameTextDic["10_3"];
        purchaseCost_name.text = configMgr.gameTextDic["10_4"];
        caseMaintainCost_name.text = configMgr.gameTextDic["10_5"];
        clerkCost_name.text = configMgr.gameTextDic["10_6"];
        rentCost_name.text = configMgr.gameTextDic["10_7"];
    }

    public void RenderPanel()
    {
        StoreIncomeData currIncomeData = BaseSingle<GameManager>.GetInstance().GetTodayIncomeData();

        // Values are shown as a minus sign followed by the stored number, e.g. 120 becomes "-120".
        txt_cost.text = "-" + currIncomeData.TotalCost;
        purchaseCost_value.text = "-" + currIncomeData.propsCost;
        caseMaintainCost_value.text = "-" + currIncomeData.CaseRent;
        clerkCost_value.text = "-" + currIncomeData.ClerkSalary;
        rentCost_value.text = "-" + currIncomeData.FloorRent;
        // The displayed rate is the base rate after store effects adjust it by reference, clamped
        // to 0–0.95. For example, 0.1 raised to 1.2 shows as 95.00. The label's [value]
        // placeholder gets the percentage to two decimals.
        float taxRate = currIncomeData.GetTaxInfoVO().taxRate;
        BaseSingle<StoreEffectExecuteManager>.GetInstance().Get总税费变化(ref taxRate);
        taxRate = Mathf.Clamp(taxRate, 0f, 0.95f);
        taxCost_name.text = configMgr.gameTextDic["10_8"].Replace("[value]", (taxRate * 100).ToString("f2"));
        // The tax amount is read from the income data as is, not recomputed from the displayed
        // rate.
        taxCost_value.text = "-" + currIncomeData.Tax;
    }
}
