/*
 * Shows a summary of a story fair: its supplier and props in pooled containers, its cost, and
 * localized labels. The confirm button is public, so the owner attaches its handler, and SetData
 * enables it only when the player has at least sfVO.cost of money.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StoryFairTotalUI : BaseCustomUI
{

    public Button btn_confirm;
    private Text txt_cost;
    //供应商
    private CommonSupplierInfoConUI supplierUI;
    //道具
    private CommonFairPropsConUI propsConUI;
    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_4;
    private Text txt_5;
    private Text txt_6;
    public StoryFairTotalUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        btn_confirm = transfrom.Find("btn_confirm").GetComponent<Button>();
        txt_cost = transfrom.Find("txt_cost").GetComponent<Text>();
        // Both pooled containers are fetched once in InitUI and stay attached to this panel for
        // its whole lifetime.
        supplierUI = CommonSupplierInfoConUI.GetNewEntity();
        supplierUI.SetParent(transfrom.Find("CommonSupplierInfoConUI"));
        propsConUI =CommonFairPropsConUI.GetNewEntity();
        propsConUI.SetParent(transfrom.Find("CommonFairPropsConUI"));

        txt_1 = transfrom.Find("title").Find("txt_1").GetComponent<Text>();
        txt_2 = transfrom.Find("bg").Find("NpcHeadItemUI").Find("txt_2").GetComponent<Text>();
        txt_3 = transfrom.Find("bg").Find("txt_3").GetComponent<Text>();
        txt_4 = transfrom.Find("bg").Find("tipsInfo").Find("txt_4").GetComponent<Text>();
        txt_5 = transfrom.Find("bg").Find("tipsInfo").Find("txt_5").GetComponent<Text>();
        // txt_6 is a child of the cost label.
        txt_6 = txt_cost.transform.Find("txt_6").GetComponent<Text>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["25_4"];
        txt_2.text = configMgr.gameTextDic["25_5"];
        txt_3.text = configMgr.gameTextDic["25_6"];
        txt_4.text = configMgr.gameTextDic["25_7"];
        txt_5.text = configMgr.gameTextDic["25_8"];
        txt_6.text = configMgr.gameTextDic["25_9"];
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_56"];

    }

    public void SetData(StoryFairVO sfVO)
    {
        supplierUI.SetData(sfVO.supplierID);
        propsConUI.SetData(sfVO.propsList);


        txt_cost.text = sfVO.cost + "";
        // Affordability is checked only when SetData runs. If the player's money changes while the
        // panel is open, the button state does not follow. When the player cannot pay, the button
        // is disabled and the cost turns red.
        if (GameManager.GetInstance().HasStoreCurrency(StoreCurrencyType.金钱, sfVO.cost))
        {
            btn_confirm.interactable = true;
            txt_cost.color = Color.white;
        }
        else
        {
            btn_confirm.interactable = false;
            txt_cost.color = Color.red;
        }
    }
}
