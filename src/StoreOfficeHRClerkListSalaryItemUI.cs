/*
 * Renders one clerk row in a salary list: job name, salary and a mood line. Unlike the other clerk
 * rows, it has no hp or experience widget. RenderUIText sets fixed captions on child labels, while
 * SetData fills in the values. A failure overlay is toggled through SetCompetence and SetFailText.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeHRClerkListSalaryItemUI : ClerkBaseListItemUI
{
    private Text txt_label;

    private Text txt_salary;

    private Text txt_mood;

    private GameObject failInvalid;

    private Text txt_unable;

    public StoreOfficeHRClerkListSalaryItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        txt_label = GetComponentByChild<Text>("txt_label");
        txt_salary = GetComponentByChild<Text>("txt_salary");
        txt_mood = GetComponentByChild<Text>("txt_mood");

        failInvalid = transfrom.Find("failInvalid").gameObject;
        txt_unable = failInvalid.transform.Find("txt_unable").GetComponent<Text>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        // Both captions sit on child txt labels, so the values written into txt_mood and
        // txt_salary in SetData leave them unchanged.
        txt_mood.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["16_59"];
        txt_salary.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["16_46"];
    }

    public override void SetData(BaseVO data)
    {
        base.SetData(data);

        txt_label.text = clerkDA.JobName;
        txt_salary.text = clerkDA.Salary + "";

        // A clerk with this effect always gets the fixed 16_58 text, and GetClerkSalaryMoodVO is
        // not consulted.
        if (clerkDA.Has特殊癖好效果(StoreEffectType.癖好_老实人))
        {
            txt_mood.text = configMgr.gameTextDic["16_58"];
        }
        else
        {
            txt_mood.text = clerkDA.GetClerkSalaryMoodVO().attitudeText;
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
