/*
 * Renders one props entry. InitUI finds the price, profit, popularity and supplier texts, a label
 * per visitor type, a PopProcessUI and a pooled PropsItemUI, and SetData fills them from a
 * PropsVO. Revealed entries show the figures and the support panel, with the top audience type
 * highlighted. Hidden ones show grey placeholders, hide the support panel and keep only the
 * visitor type names. The id is stored first, so OnBtnClickHandle opens the combo dictionary for
 * that props entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameIllustrationsPropsItemUI : GameIllustrationsListItemUI
{
    private PropsItemUI propsUI;
    private Text txt_name;

    private Text txt_price;
    private Text txt_profit;
    private Text txt_pop;
    private Text txt_supplier;

    private GameObject support;
    private Dictionary<VisitorType, Text> visitorDic;
    
    private PopProcessUI popUI;

    private GameObject txt_unknow;
    private Button btn;
    
    //文字
    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_4;
    private Text txt_5;


    private int pID;

    public GameIllustrationsPropsItemUI(GameObject _assets) : base(_assets)
    {

    }
    protected override void InitUI()
    {
        base.InitUI();
        btn = transfrom.Find("btn").GetComponent<Button>();

        RectTransform info = GetComponentByChild<RectTransform>("info");
        txt_name = UIUtility.GetComponentByChild<Text>(info, "txt_name");

        txt_price = UIUtility.GetComponentByChild<Text>(info, "txt_price");
        txt_1 = txt_price.transform.Find("txt_1").GetComponent<Text>();

        txt_profit = UIUtility.GetComponentByChild<Text>(info, "txt_profit");
        txt_2 = txt_profit.transform.Find("txt_2").GetComponent<Text>();

        txt_pop = UIUtility.GetComponentByChild<Text>(info, "txt_pop");
        txt_3 = txt_pop.transform.Find("txt_3").GetComponent<Text>();

        txt_supplier = info.Find("supplier").Find("txt_content").GetComponent<Text>();
        txt_4 = info.Find("supplier").Find("txt_4").GetComponent<Text>();

        // The local support is the RectTransform; the field of the same name keeps only its
        // GameObject, which SetData toggles.
        RectTransform support = GetComponentByChild<RectTransform>("support");

        txt_5 = support.Find("txt_5").GetComponent<Text>();

        this.support = support.gameObject;

        visitorDic = new Dictionary<VisitorType, Text>();
        Transform temp;
        // A visitor type gets a label only if there is a child named txt_type plus its enum value;
        // types without one are skipped and never rendered.
        foreach (VisitorType type in Enum.GetValues(typeof(VisitorType)))
        {
            temp = support.Find("txt_type" + ((int)type));
            if (temp != null)
            {
                visitorDic.Add(type, temp.GetComponent<Text>());
            }
        }
        // The popularity bar is wrapped directly around its child object rather than taken from an
        // entity pool.
        popUI = new PopProcessUI(support.Find("PopProcessUI").gameObject);
        txt_unknow = transfrom.Find("txt_unknow").gameObject;

        propsUI = PropsItemUI.GetNewEntity();
        propsUI.SetParent(transfrom.Find("PropsItemUI"));
        propsUI.transfrom.anchoredPosition = Vector2.zero;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["14_7"];
        txt_2.text = configMgr.gameTextDic["14_8"];
        txt_3.text = configMgr.gameTextDic["14_9"];
        txt_4.text = configMgr.gameTextDic["14_10"];
        txt_5.text = configMgr.gameTextDic["14_11"];
    }

    private void OnBtnClickHandle()
    {
        PropsComboDicUI.ShowPropsComboDicUI(pID);
    }

    public override void SetData(BaseVO vo)
    {
        PropsVO pVO = vo as PropsVO;
        pID = pVO.id;

        propsUI.SetData(pVO);

        if (GameConst.IsOpenIll || GlobalDataManager.GetInstance().HasPropsIllustrations(pVO.id) )
        {
            txt_name.text = pVO.ColorName;
            txt_price.text = "" + pVO.price;
            // Profit is price minus cost; for example, 50 and 30 give 20, and a cost above the
            // price gives a negative value.
            txt_profit.text = "" + (pVO.price - pVO.cost);
            // Zero counts as non-negative here, so a pop of 0 shows "+0", unlike the case entry.
            if (pVO.pop >= 0)
            {
                txt_pop.text = "+" + pVO.pop;
            }
            else
            {
                txt_pop.text = "" + pVO.pop;
            }

            txt_supplier.text = pVO.SupplierName;
            
            // Each label reads the type name from gameTextDic key v_ plus the enum value, and the
            // count from audience at that same index, so audience must cover every labelled type.
            // The type equal to topAudienceType is coloured green.
            foreach (VisitorType type in visitorDic.Keys)
            {
                if ((int)type == pVO.topAudienceType)
                {
                    visitorDic[type].text = "<color=#00ff00>" + configMgr.gameTextDic["v_" + (int)type] + " " + pVO.audience[(int)type] + "</color>";
                }
                else
                {
                    visitorDic[type].text = "" + configMgr.gameTextDic["v_" + (int)type] + " " + pVO.audience[(int)type] + "";
                }
            }

            popUI.SetPop(pVO.pop);

            txt_unknow.SetActive(false);
            // The support panel is shown again here because the hidden branch turns it off on a
            // reused entity.
            support.SetActive(true);
            propsUI.Enable = true;
        }
        else
        {
            txt_name.text = "<color=#aaaaaa>???</color>";
            txt_price.text = "<color=#aaaaaa>???</color>";
            txt_profit.text = "<color=#aaaaaa>???</color>";
            txt_pop.text = "<color=#aaaaaa>???</color>";
            txt_supplier.text = "<color=#aaaaaa>???</color>";
            foreach (VisitorType type in visitorDic.Keys)
            {
                // Hidden entries still name each visitor type but replace the count with a grey
                // "??".
                visitorDic[type].text = configMgr.gameTextDic["v_"+(int)type] + " <color=#aaaaaa>??</color>";
            }

            txt_unknow.SetActive(true);
            support.SetActive(false);

            propsUI.Enable = false;
        }

        
        
    }
}
