/*
 * Drives one clerk slot on the fair preparation screen, switching it between an empty placeholder
 * and a filled view of a clerk's head, name, HP and ability scores. InitUI wires the child objects
 * once. ShowUI must run before InitItem or SetData, because both use the pooled head widget that
 * ShowUI creates, and HideUI returns that widget to the pool. The slot's main button is enabled
 * only while the slot is empty, and its cancel button is shown only while it is filled.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FairPrepareItemUI : BaseCustomUI
{
    public Button btn;
    public Button btn_cancel;

    private GameObject empty;
    private Transform npcCon;
    private NpcHeadItemUI npcUI;
    private Text txt_name;
    private CommonClerkHpUI hpUI;

    /// <summary>
    /// Both maps are keyed by ability and filled only for abilities whose row exists under content,
    /// so an ability with no row simply has no entry.
    /// </summary>
    private Dictionary<ClerkAbilityType, Text> abilityTxtDic;
    private Dictionary<ClerkAbilityType, Text> nameTxtDic;

    public ClerkData clerkDA;

    public FairPrepareItemUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        btn = gameObject.GetComponent<Button>();
        RectTransform imageRect = GetComponentByChild<RectTransform>("image");

        empty = imageRect.Find("empty").gameObject;
        btn_cancel = UIUtility.GetComponentByChild<Button>(imageRect, "btn_cancel");
        npcCon = imageRect.Find("NpcHeadItemUI");

        RectTransform infoRect = GetComponentByChild<RectTransform>("info");
        RectTransform nameHPRect = UIUtility.GetComponentByChild<RectTransform>(infoRect, "nameHP");

        txt_name = UIUtility.GetComponentByChild<Text>(nameHPRect, "txt_name");
        hpUI = CommonClerkHpUI.GetNewEntity();
        hpUI.SetParent(nameHPRect.Find("CommonClerkHpUI"));

        RectTransform abilityRect = UIUtility.GetComponentByChild<RectTransform>(infoRect, "ability");
        RectTransform content = UIUtility.GetComponentByChild<RectTransform>(abilityRect, "content");

        //能力值
        abilityTxtDic = new Dictionary<ClerkAbilityType, Text>();
        nameTxtDic = new Dictionary<ClerkAbilityType, Text>();
        foreach (ClerkAbilityType num in Enum.GetValues(typeof(ClerkAbilityType)))
        {
            // Rows are looked up by the enum value's name, e.g. a row object named "speed" for
            // ClerkAbilityType.speed.
            RectTransform itemRT = UIUtility.GetComponentByChild<RectTransform>(content, num.ToString());
            if (itemRT != null)
            {
                abilityTxtDic.Add(num, UIUtility.GetComponentByChild<Text>(itemRT, "txt_score"));
                nameTxtDic.Add(num, UIUtility.GetComponentByChild<Text>(itemRT, "txt"));
            }
        }
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        // Six abilities are indexed directly, so each of these rows must exist under content or
        // this throws KeyNotFoundException.
        nameTxtDic[ClerkAbilityType.eloq].text = configMgr.gameTextDic["c_2"];//雄辩
        nameTxtDic[ClerkAbilityType.cashier].text = configMgr.gameTextDic["c_3"];//收银
        nameTxtDic[ClerkAbilityType.speed].text = configMgr.gameTextDic["c_7"];//速度
        nameTxtDic[ClerkAbilityType.restock].text = configMgr.gameTextDic["c_4"];//补货
        nameTxtDic[ClerkAbilityType.carry].text = configMgr.gameTextDic["c_10"];//搬运
        nameTxtDic[ClerkAbilityType.build].text = configMgr.gameTextDic["c_5"];//建造
    }

    public override void ShowUI()
    {
        base.ShowUI();

        // The head widget is taken from the pool once per show and kept until HideUI recycles it
        // and clears the field.
        if (npcUI == null)
        {
            npcUI = NpcHeadItemUI.GetNewEntity();
            npcUI.SetParent(npcCon);
            npcUI.transfrom.localScale = Vector3.one;
            npcUI.transfrom.anchoredPosition = Vector3.zero;
        }

        hpUI.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();

        if (npcUI != null)
        {
            UITools.RecoveryUIEntity(npcUI);
            npcUI = null;
        }

        hpUI.HideUI();
    }

    public void InitItem()
    {
        // Resets to the empty state: the screen's slot logic treats a null clerkDA as a free slot,
        // and the button is re-enabled so a click can open the clerk list.
        clerkDA = null;

        npcUI.HideUI();
        empty.SetActive(true);
        txt_name.text = configMgr.gameTextDic["11_27"];
        hpUI.HideUI();
        foreach (Text txt in abilityTxtDic.Values)
        {
            txt.text = "--";
        }
        btn_cancel.gameObject.SetActive(false);
        btn.interactable = true;
    }

    public void SetData(ClerkData cDA)
    {
        clerkDA = cDA;
        npcUI.ShowUI();
        npcUI.SetData(cDA);
        hpUI.ShowUI();
        hpUI.SetState(cDA);
        txt_name.text = clerkDA.ColorName;
        empty.SetActive(false);
        btn_cancel.gameObject.SetActive(true);
        // A filled slot is changed only through btn_cancel, so its main button is disabled.
        btn.interactable = false;
        foreach (ClerkAbilityType at in Enum.GetValues(typeof(ClerkAbilityType)))
        {
            // Abilities without a row are skipped; each score is passed as both the value and its
            // text so the utility can color it by rank.
            if (abilityTxtDic.ContainsKey(at))
            {
                int sc = cDA.GetAbility(at);
                abilityTxtDic[at].text = ClerkFormulaUtility.AddClerkScoreRankColor(sc, sc.ToString());
            }
        }
    }
}
