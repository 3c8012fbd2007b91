/*
 * Renders one clerk row in a duty-assignment list. InitUI looks up the child widgets and creates a
 * separate hp widget. RenderUIText fills four duty captions from the text table. SetData writes
 * the job name, passes the clerk to the hp widget and colors each of the four captions. ShowUI and
 * HideUI forward to the hp widget, and SetCompetence and SetFailText drive a failure overlay
 * separately from the clerk data.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeHRClerkListDutyItemUI : ClerkBaseListItemUI
{
    private Text txt_label;

    private CommonClerkHpUI hpUI;

    private GameObject tipsField;

    private Text txt_cash;

    private Text txt_load;

    private Text txt_build;

    private Text txt_carry;

    private GameObject failInvalid;

    private Text txt_unable;

    public StoreOfficeHRClerkListDutyItemUI(GameObject _assets) : base(_assets)
    {
    }

    /// <summary>
    /// Lookups go by child name under the row. The four duty captions sit under tipsField, so they
    /// are searched from its RectTransform rather than from the row root. The hp widget is its own
    /// entity, created here and attached under the CommonClerkHpUI child.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();

        txt_label = GetComponentByChild<Text>("txt_label");
        hpUI = CommonClerkHpUI.GetNewEntity();
        hpUI.SetParent(transfrom.Find("CommonClerkHpUI"));

        RectTransform tipsFieldTT = GetComponentByChild<RectTransform>("tipsField");
        tipsField = tipsFieldTT.gameObject;
        txt_cash = UIUtility.GetComponentByChild<Text>(tipsFieldTT, "txt_cash");
        txt_load = UIUtility.GetComponentByChild<Text>(tipsFieldTT, "txt_load");
        txt_build = UIUtility.GetComponentByChild<Text>(tipsFieldTT, "txt_build");
        txt_carry = UIUtility.GetComponentByChild<Text>(tipsFieldTT, "txt_carry");

        failInvalid = transfrom.Find("failInvalid").gameObject;
        txt_unable = failInvalid.transform.Find("txt_unable").GetComponent<Text>();
    }

    /// <summary>
    /// Only the caption text is set here; SetData later changes the captions' colors, never their
    /// text.
    /// </summary>
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_cash.text = configMgr.gameTextDic["c_3"];
        txt_load.text = configMgr.gameTextDic["c_4"];
        txt_build.text = configMgr.gameTextDic["c_5"];
        txt_carry.text = configMgr.gameTextDic["c_6"];
    }

    /// <summary>
    /// The hp widget is a separate entity, so it has to be shown and hidden together with the row.
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        this.hpUI.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
        this.hpUI.HideUI();
    }

    public override void SetData(BaseVO data)
    {
        // Base SetData runs first, and clerkDA is only read after it returns.
        base.SetData(data);

        txt_label.text = clerkDA.JobName;

        hpUI.SetState(clerkDA);

        // Each of the four captions follows the same rule. It is gray when the clerk lacks that
        // duty; otherwise it is colored by the sign of GetDuty喜好程度: green above zero, red below
        // zero, yellow at exactly zero. For example, a value of -2 for ClerkDutyType.收银 turns
        // txt_cash red.
        int likeLv;

        if (clerkDA.HasDuty(ClerkDutyType.收银))
        {
            likeLv = clerkDA.GetDuty喜好程度(ClerkDutyType.收银);
            if (likeLv > 0)
            {
                txt_cash.color = Color.green;
            }
            else if (likeLv < 0)
            {
                txt_cash.color = Color.red;
            }
            else
            {
                txt_cash.color = Color.yellow;
            }
        }
        else
        {
            txt_cash.color = Color.gray;
        }

        if (clerkDA.HasDuty(ClerkDutyType.补货))
        {
            likeLv = clerkDA.GetDuty喜好程度(ClerkDutyType.补货);
            if (likeLv > 0)
            {
                txt_load.color = Color.green;
            }
            else if (likeLv < 0)
            {
                txt_load.color = Color.red;
            }
            else
            {
                txt_load.color = Color.yellow;
            }
        }
        else
        {
            txt_load.color = Color.gray;
        }


        if (clerkDA.HasDuty(ClerkDutyType.建造))
        {
            likeLv = clerkDA.GetDuty喜好程度(ClerkDutyType.建造);
            if (likeLv > 0)
            {
                txt_build.color = Color.green;
            }
            else if (likeLv < 0)
            {
                txt_build.color = Color.red;
            }
            else
            {
                txt_build.color = Color.yellow;
            }
        }
        else
        {
            txt_build.color = Color.gray;
        }

        if (clerkDA.HasDuty(ClerkDutyType.搬运))
        {
            likeLv = clerkDA.GetDuty喜好程度(ClerkDutyType.搬运);
            if (likeLv > 0)
            {
                txt_carry.color = Color.green;
            }
            else if (likeLv < 0)
            {
                txt_carry.color = Color.red;
            }
            else
            {
                txt_carry.color = Color.yellow;
            }
        }
        else
        {
            txt_carry.color = Color.gray;
        }
    }

    /// <summary>
    /// Passing false shows the failInvalid overlay and true hides it.
    /// </summary>
    public void SetCompetence(bool boo)
    {
        failInvalid.SetActive(!boo);
    }

    /// <summary>
    /// Only the overlay text changes; whether it shows is controlled by SetCompetence.
    /// </summary>
    public void SetFailText(string str)
    {
        txt_unable.text = str;
    }
}
