/*
 * Fills a tooltip for one CaseVO: upkeep, shelf stock or popularity change, description, audience
 * support per visitor type, and effect range. InitUI caches the child widgets and builds one
 * support row per VisitorType value. RenderUIText writes the fixed labels from
 * configMgr.gameTextDic. SetData then fills everything from one case and can be rerun for each
 * case shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowTipEffectCaseInfoUI : BaseCustomUI
{
    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_4;
    private GameObject stat_stock;
    private Text txt_stock;
    private Text txt_salaryPrice;
    private GameObject stat_pop;
    private Text txt_pop;
    private Text txt_desc;     
    private GameObject support;
    /// <summary>
    /// Holds one row per VisitorType enum value, found under the support node as a child named
    /// "type" plus the numeric value (value 0 gives type0). The prefab therefore needs such a row
    /// for every enum value.
    /// </summary>
    private Dictionary<VisitorType, RectTransform> supportDic;

    private CommonCaseEffRangeUI effectRangeUI;

    public ShowTipEffectCaseInfoUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform statSalary = GetComponentByChild<RectTransform>("stat_salary");
        txt_salaryPrice = statSalary.GetComponentByChild<Text>("txt_content");
        txt_1 = statSalary.Find("txt_1").GetComponent<Text>();

        RectTransform statPop = GetComponentByChild<RectTransform>("stat_pop");
        stat_pop = statPop.gameObject;
        txt_pop = statPop.GetComponentByChild<Text>("txt_content");
        txt_2 = statPop.Find("txt_2").GetComponent<Text>();

        RectTransform rtf_stat = GetComponentByChild<RectTransform>("stat_stock");
        stat_stock = rtf_stat.gameObject;
        txt_stock = rtf_stat.GetComponentByChild<Text>("txt_content");
        txt_3 = rtf_stat.Find("txt_3").GetComponent<Text>();
        // effRange
        RectTransform statEffRange = GetComponentByChild<RectTransform>("stat_effRange");
        txt_4 = statEffRange.Find("txt_4").GetComponent<Text>();
        var effRangeItemUI = statEffRange.GetComponentByChild<RectTransform>("effRangeItemUI");

        // The effect-range widget is a new entity parented under the effRangeItemUI placeholder,
        // with position and scale reset so it sits exactly in that slot.
        effectRangeUI = CommonCaseEffRangeUI.GetNewEntity();
        effectRangeUI.SetParent(effRangeItemUI);
        effectRangeUI.transfrom.anchoredPosition = Vector2.zero;
        effectRangeUI.transfrom.localScale = Vector3.one;

        RectTransform rtf_support = GetComponentByChild<RectTransform>("support");
        support = rtf_support.gameObject;
        supportDic = new Dictionary<VisitorType, RectTransform>();
        foreach (VisitorType item in Enum.GetValues(typeof(VisitorType)))
        {
            supportDic.Add(item, rtf_support.GetComponentByChild<RectTransform>("type" + (int)item));
        }
        txt_desc = GetComponentByChild<Text>("txt_desc");
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["c_43"];
        txt_2.text = configMgr.gameTextDic["20_94"];
        txt_3.text = configMgr.gameTextDic["20_95"];
        txt_4.text = configMgr.gameTextDic["20_96"];
    }

    public void SetData(CaseVO caseVO)
    {
        txt_salaryPrice.text = caseVO.maintain + "";
        txt_desc.text = caseVO.desc;
        // Shelf cases show stock and hide popularity, other cases the reverse, so only one of the
        // two stat rows is ever visible.
        if (caseVO.isShelf)
        {
            stat_stock.SetActive(true);
            stat_pop.SetActive(false);
            // Shown as store×count: shelfStore 20 and shelfCount 3 give 20×3.
            txt_stock.text = "<color=#00ff00>" + caseVO.shelfStore + "×" + caseVO.shelfCount + "</color>";
        }
        else {
            stat_stock.SetActive(false);
            stat_pop.SetActive(true);
            // Positive values get an explicit plus sign, so 5 shows as +5. Negative values already
            // carry their minus sign from number formatting, so -3 shows as -3. Zero shows the
            // 18_8 text instead of a number.
            if (caseVO.addPop > 0)
                txt_pop.text = "<color=#00ff00>" + configMgr.gameTextDic["20_93"] + "+" + caseVO.addPop + "</color>";
            else if (caseVO.addPop < 0)
                txt_pop.text = "<color=#00ff00>" + configMgr.gameTextDic["20_93"] + caseVO.addPop + "</color>";
            else txt_pop.text = configMgr.gameTextDic["18_8"];
        }
        if (caseVO.HasAudience())
        {
            support.SetActive(true);
            int value;
            int feedback;
            Dictionary<int, int> audDic = caseVO.audience;
            // caseVO.audience and caseVO.audFeedback are read by indexer for every VisitorType, so
            // each must hold a key for every enum value or a KeyNotFoundException is thrown.
            foreach (VisitorType item in supportDic.Keys)
            {
                int type = (int)item;
                // This local hides the support field of the same name, so inside the loop support
                // means the per-type row, not the whole section.
                RectTransform support = supportDic[item];
                value = audDic[type];
                feedback = caseVO.audFeedback[type];
                // A feedback of zero or less hides the bonus text rather than showing +0.
                if (feedback <= 0)
                {
                    support.Find("txt_feedback").gameObject.SetActive(false);
                }
                else {
                    support.Find("txt_feedback").gameObject.SetActive(true);
                    support.GetComponentByChild<Text>("txt_feedback").text = "+" + feedback;
                }
                // Only the row whose type equals topAudienceType turns green. Every other row is
                // reset to white, which clears any highlight left by an earlier call.
                if (type == caseVO.topAudienceType)
                {
                    support.GetComponentByChild<Text>("txt_value").color = Color.green;
                }
                else {
                    support.GetComponentByChild<Text>("txt_value").color = Color.white;
                }
                support.GetComponentByChild<Text>("txt_value").text = "" + value;
                support.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["v_" + type];
            }
        }
        else
        {
            support.SetActive(false);
        }

        effectRangeUI.SetRange(caseVO.effRange);
    }

}
