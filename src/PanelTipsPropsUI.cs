/*
 * Shows a pop-up tip for a sellable prop, with its price, profit, popularity, category, supplier
 * and the support value for each visitor type. Store and fair props share the same cached widgets
 * through two SetData overloads. A prop currently on sale reads live price, popularity and
 * audience from its case box entity, looked up by caseBoxPos through the store or fair manager,
 * while one not on sale reads them from its config. RenderUIText fills the fixed captions, and
 * HideUI returns the shared instance to the pool layer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelTipsPropsUI : BaseCustomUI
{
    public PanelTipsPropsUI(GameObject _assets) : base(_assets) { }

    private static PanelTipsPropsUI _Instance;
    public static PanelTipsPropsUI Instance {
        get {
            if (_Instance == null) {
                _Instance = new PanelTipsPropsUI(Object.Instantiate(Resources.Load<GameObject>("UI/PanelTipsPropsUI")));
                _Instance.SetParent(UITools.PopLayer);
            }
            return _Instance;
        }
    }

    private Text txt_price;
    private Text txt_profit;
    private Text txt_pop;
    private Text txt_type;
    private Text txt_content;
    private Dictionary<VisitorType, Text> visitorDic;
    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_4;
    private Text txt_5;
    private Text txt_6;
    private Text txt_7;

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform infoTf = GetComponentByChild<RectTransform>("info");
        txt_price = infoTf.Find("txt_price").GetComponent<Text>();
        txt_1 = txt_price.transform.Find("txt_1").GetComponent<Text>();
        txt_profit = infoTf.Find("txt_profit").GetComponent<Text>();
        txt_2 = txt_profit.transform.Find("txt_2").GetComponent<Text>();
        txt_pop = infoTf.Find("txt_pop").GetComponent<Text>();
        txt_3 = txt_pop.transform.Find("txt_3").GetComponent<Text>();
        txt_type = infoTf.Find("txt_type").GetComponent<Text>();
        txt_4 = txt_type.transform.Find("txt_4").GetComponent<Text>();
        txt_content = infoTf.Find("supplier").Find("txt_content").GetComponent<Text>();
        txt_5 = infoTf.Find("supplier").Find("txt_5").GetComponent<Text>();

        RectTransform audienceTf = GetComponentByChild<RectTransform>("support");
        txt_6 = audienceTf.Find("txt_6").GetComponent<Text>();
        visitorDic = new Dictionary<VisitorType, Text>();
        // Labels are found by the enum's integer value, so a value of 2 maps to child txt_type2;
        // values without a child are skipped, and only mapped types are written in SetData.
        foreach (VisitorType t in System.Enum.GetValues(typeof(VisitorType)))
        {
            Transform temp = audienceTf.Find("txt_type" +(int)t);
            if (temp != null)
            {
                visitorDic.Add(t, temp.GetComponent<Text>());
            }
        }

        txt_7 = transfrom.Find("label").Find("txt_7").GetComponent<Text>();
    }
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["c_33"];
        txt_2.text = configMgr.gameTextDic["c_34"];
        txt_3.text = configMgr.gameTextDic["c_35"];
        txt_4.text = configMgr.gameTextDic["c_36"];
        txt_5.text = configMgr.gameTextDic["c_37"];
        txt_6.text = configMgr.gameTextDic["c_38"];
        txt_7.text = configMgr.gameTextDic["18_11"];
    }
    public override void HideUI()
    {
        base.HideUI();
        SetParent(UITools.PoolLayer);
    }
    /// <summary>
    /// 设置售卖柜子
    /// </summary>
    public void SetData(StorePropsInfoData spiDA)
    {
        if (spiDA.IsOnSell)
        {
            // On sale, the price and popularity come from the case box placed at caseBoxPos rather
            // than from the prop itself.
            StoreCaseBoxEntityData tData = BaseSingle<MyStoreManager>.GetInstance().GetStoreCaseBoxEtyData(spiDA.caseBoxPos);
            txt_price.text = ""+tData.Price;
            // Profit is the sale price minus the prop's cost, so price 50 and cost 30 show 20.
            txt_profit.text = ""+(tData.Price - spiDA.Cost);
            // Zero and positive popularity get an explicit plus sign, so 5 shows +5 and 0 shows
            // +0, while negative values keep their own minus.
            if (tData.Pop >= 0)
                txt_pop.text = "+"+tData.Pop;
            else
                txt_pop.text = ""+tData.Pop;
            foreach (VisitorType key in visitorDic.Keys)
            {
                // Each visitor type's Audience entry is indexed by the enum's integer value, so
                // the array needs an element for every mapped type.
                visitorDic[key].text = configMgr.gameTextDic["v_" + (int)key]+" " + tData.Audience[(int)key];
            }
        }
        else
        {
            // Off sale, the store prop's own Price is used, while popularity and audience come
            // from its config.
            txt_price.text = ""+spiDA.Price;
            txt_profit.text = ""+(spiDA.Price - spiDA.Cost);
            if (spiDA.pVO.pop >= 0)
                txt_pop.text = "+"+spiDA.pVO.pop;
            else
                txt_pop.text = ""+spiDA.pVO.pop;
            foreach (VisitorType key in visitorDic.Keys)
            {
                visitorDic[key].text = configMgr.gameTextDic["v_" + (int)key] + " " + spiDA.pVO.audience[(int)key];
            }
        }
        // Category and supplier always come from the config, whether or not the prop is on sale.
        txt_type.text = spiDA.pVO.TypeName;
        txt_content.text = spiDA.pVO.SupplierName;
    }
    public void SetData(FairPropsInfoData fpiDA)
    {
        if (fpiDA.IsOnSell)
        {
            FairStoreBoxEntityData tData = BaseSingle<FairManager>.GetInstance().GetFairCaseBoxData(fpiDA.caseBoxPos);
            txt_price.text = "" + tData.Price;
            txt_profit.text = "" + (tData.Price - fpiDA.pVO.cost);
            if (tData.Pop >= 0)
                txt_pop.text = "+" + tData.Pop;
            else
                txt_pop.text = "" + tData.Pop;
            foreach (VisitorType key in visitorDic.Keys)
            {
                visitorDic[key].text = configMgr.gameTextDic["v_" + (int)key] +" " + tData.Audience[(int)key];
            }
        }
        else
        {
            // Unlike the store overload, a fair prop off sale takes both its price and its cost
            // from the config.
            txt_price.text = "" + fpiDA.pVO.price;
            txt_profit.text = "" + (fpiDA.pVO.price - fpiDA.pVO.cost);
            if (fpiDA.pVO.pop >= 0)
                txt_pop.text = "+" + fpiDA.pVO.pop;
            else
                txt_pop.text = "" + fpiDA.pVO.pop;
            foreach (VisitorType key in visitorDic.Keys)
            {
                visitorDic[key].text = configMgr.gameTextDic["v_" + (int)key] + " " + fpiDA.pVO.audience[(int)key];
            }
        }

        txt_type.text = fpiDA.pVO.TypeName;
        txt_content.text = fpiDA.pVO.SupplierName;
    }
}
