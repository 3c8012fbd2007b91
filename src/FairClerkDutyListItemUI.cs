/*
 * Renders one clerk row in a duty list: the clerk's job name, an HP widget, and four duty labels
 * that turn yellow when the clerk has that duty and gray when not. InitUI looks up the child
 * components once, and RenderUIText fills the label texts from the game text table. SetData reads
 * clerkDA only after the base SetData call. ShowUI and HideUI pass visibility on to the HP widget,
 * so it follows the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class FairClerkDutyListItemUI : ClerkBaseListItemUI
{
    private Text txt_label;

    private CommonClerkHpUI hpUI;

    private GameObject tipsField;
    private Text txt_cash;
    private Text txt_load;
    private Text txt_security;
    private Text txt_destroy;

    public FairClerkDutyListItemUI(GameObject _assets) : base(_assets)
    {
        
    }

    protected override void InitUI()
    {
        base.InitUI();
        
        txt_label = GetComponentByChild<Text>("txt_label");
        // The HP widget is a separate entity from its own factory, placed under the
        // "CommonClerkHpUI" child. That is why ShowUI and HideUI below must drive its visibility
        // themselves.
        hpUI = CommonClerkHpUI.GetNewEntity();
        hpUI.SetParent(transfrom.Find("CommonClerkHpUI"));
        // The four duty labels are children of tipsField, so they are found relative to it rather
        // than from the row root.
        RectTransform _tipsField = GetComponentByChild<RectTransform>("tipsField");
        tipsField = _tipsField.gameObject;
        txt_cash = UIUtility.GetComponentByChild<Text>(_tipsField, "txt_cash");
        txt_load = UIUtility.GetComponentByChild<Text>(_tipsField, "txt_load");
        txt_security = UIUtility.GetComponentByChild<Text>(_tipsField, "txt_security");
        txt_destroy = UIUtility.GetComponentByChild<Text>(_tipsField, "txt_destroy");
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        txt_cash.text = configMgr.gameTextDic["c_3"];
        txt_load.text = configMgr.gameTextDic["c_4"];
        txt_security.text = configMgr.gameTextDic["c_21"];
        txt_destroy.text = configMgr.gameTextDic["c_22"];
    }


    public override void ShowUI()
    {
        base.ShowUI();
        hpUI.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
        hpUI.HideUI();
    }

    public override void SetData(BaseVO data)
    {
        // This class never assigns clerkDA, so the base call is what must set it from data before
        // the reads below.
        base.SetData(data);

        txt_label.text = clerkDA.JobName;

        hpUI.SetState(clerkDA);
        
        // The four duty checks are independent, so a clerk can light several labels at once. Every
        // call sets all four colors, so no color from an earlier SetData call carries over.
        if (clerkDA.HasDuty(ClerkDutyType.剁手节_收银))
        {
            txt_cash.color = Color.yellow;
        }
        else
        {
            txt_cash.color = Color.gray;
        }

        if (clerkDA.HasDuty(ClerkDutyType.剁手节_补货))
        {
            txt_load.color = Color.yellow;
        }
        else
        {
            txt_load.color = Color.gray;
        }

        if (clerkDA.HasDuty(ClerkDutyType.剁手节_安保))
        {
            txt_security.color = Color.yellow;
        }
        else
        {
            txt_security.color = Color.gray;
        }

        if (clerkDA.HasDuty(ClerkDutyType.剁手节_搞事))
        {
            txt_destroy.color = Color.yellow;
        }
        else
        {
            txt_destroy.color = Color.gray;
        }
    }
}
