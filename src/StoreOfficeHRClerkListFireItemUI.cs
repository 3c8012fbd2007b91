/*
 * Renders one clerk row in a dismissal list: job name, salary, worked days and an hp widget. It
 * swaps between an envelope icon and the inherited mood image depending on IsRgn. InitUI must run
 * before SetData, because SetData writes into the widgets it finds. A failure overlay is toggled
 * separately through SetCompetence and SetFailText.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeHRClerkListFireItemUI : ClerkBaseListItemUI
{
    private Text txt_label;

    private Image img_envelope;

    private Text txt_salary;

    private Text txt_time;

    private CommonClerkHpUI hpUI;

    private GameObject failInvalid;

    private Text txt_unable;

    public StoreOfficeHRClerkListFireItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_label = GetComponentByChild<Text>("txt_label");
        txt_salary = GetComponentByChild<Text>("txt_salary");
        txt_time = GetComponentByChild<Text>("txt_time");

        img_envelope = GetComponentByChild<Image>("img_envelope");

        // The hp widget is a separate entity parented under the CommonClerkHpUI child, so ShowUI
        // and HideUI forward to it.
        hpUI = CommonClerkHpUI.GetNewEntity();
        hpUI.SetParent(transfrom.Find("CommonClerkHpUI"));

        failInvalid = transfrom.Find("failInvalid").gameObject;
        txt_unable = failInvalid.transform.Find("txt_unable").GetComponent<Text>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        // The caption sits on a child named txt under txt_salary. The salary number that SetData
        // writes into txt_salary itself therefore leaves the caption untouched.
        txt_salary.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["16_46"];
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
        base.SetData(data);

        txt_label.text = clerkDA.JobName;
        txt_salary.text = clerkDA.Salary + "";

        hpUI.SetState(clerkDA);
            
        int day = clerkDA.WorkDay;
        // A WorkDay of zero or less uses a fixed text. Otherwise the [day] placeholder in the
        // template is replaced, so a WorkDay of 3 puts "3" where [day] was.
        if (day <= 0)
        {
            txt_time.text = configMgr.gameTextDic["16_47"];
        }
        else
        {
            txt_time.text = configMgr.gameTextDic["16_48"].Replace("[day]", day + "");
        }

        // Exactly one of the two images is visible: IsRgn shows the envelope and hides img_mood,
        // and otherwise the reverse.
        if (clerkDA.IsRgn)
        {
            img_envelope.gameObject.SetActive(true);
            img_mood.gameObject.SetActive(false);
        }
        else
        {
            img_envelope.gameObject.SetActive(false);
            img_mood.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Passing false shows the failInvalid overlay and true hides it.
    /// </summary>
    public void SetCompetence(bool boo)
    {
        failInvalid.SetActive(!boo);
    }

    public void SetFailText(string str)
    {
        txt_unable.text = str;
    }
}
