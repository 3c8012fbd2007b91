/*
 * Shows one clerk as a row in the daily clerk list. InitUI looks up the row's child widgets once.
 * SetData fills them from a ClerkData and keeps that object in cDA, so the owning list can later
 * write the rest choice back to it. HideUI drops that reference, so only shown rows carry a clerk.
 * The rest toggle is public so the list can read it, and it is hidden for clerks on travel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyClerkListItemUI : BaseUI
{
    /// <summary>
    /// Creates a fresh row from the named UI asset through UITools; DailyClerkUI keeps the results
    /// in a pool and reuses them rather than creating rows on each render.
    /// </summary>
    public static DailyClerkListItemUI GetNewEntity()
    {
        return UITools.GetUIEntity<DailyClerkListItemUI>("DailyClerkListItemUI");
    }

    //=====================================

    private Image img_head;
    private Image img_feedback;
    private Text txt_name;
    private Text txt_label;
    private Text txt_hpInfo;
    public Toggle tog_rest;
    private GameObject tipCon;

    public ClerkData cDA;

    //=====================================
    public DailyClerkListItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        // The head image sits one level deeper, under the item child, unlike the other widgets.
        this.img_head = this.transfrom.Find("item").Find("img_clerkHead").GetComponent<Image>();
        this.img_feedback = this.transfrom.Find("img_feedback").GetComponent<Image>();
        this.txt_name = this.transfrom.Find("txt_name").GetComponent<Text>();
        this.txt_label = this.transfrom.Find("txt_label").GetComponent<Text>();
        this.txt_hpInfo = this.transfrom.Find("txt_hpInfo").GetComponent<Text>();
        this.tog_rest = GetComponentByChild<Toggle>("tog_rest");
        this.tipCon = this.transfrom.Find("tipCon").gameObject;
    }

    public override void ShowUI()
    {
        base.ShowUI();
    }
    public override void HideUI()
    {
        base.HideUI();
        // Clearing the reference marks the row as free; DailyClerkUI only writes IsRest through
        // rows that are still shown.
        cDA = null;
    }

    public void SetData(ClerkData clerkDA)
    {
        cDA = clerkDA;
        img_head.sprite = Resources.Load<Sprite>("Image/Clerk/" + clerkDA.headAssets);
        img_head.SetNativeSize();
        txt_name.text = clerkDA.ColorName;
        img_feedback.sprite = Resources.Load<Sprite>("Image/Icon/" + clerkDA.MoodIcon);
        txt_label.text = clerkDA.JobName;
        // Each fill resets the toggle to unticked, so a reused row never carries the previous
        // clerk's choice.
        tog_rest.isOn = false;

        // Builds the health text from up to two tags: sickness, then one fatigue level. A
        // tiredFeedback of -7 gives the overwork tag, -4 the fatigue tag and -2 neither. If no tag
        // was added, the healthy tag is used, so a sick clerk at -7 shows both the sick and
        // overwork tags.
        string strInfo = "";
        if (clerkDA.IsSick)
            strInfo += " <color=#4C82FB>生病</color>";
        if (clerkDA.moodDA.tiredFeedback <= -6)
            strInfo += " <color=#ff0000>过劳</color>";
        else if (clerkDA.moodDA.tiredFeedback <= -3)
            strInfo += " <color=#ff0000>疲劳</color>";
        if (strInfo == "")
            strInfo += " <color=#00ff00>健康</color>";
        txt_hpInfo.text = "身体状况 : " + strInfo;


        //如果出差中
        if (clerkDA.IsTravel)
        {
            // Travelling clerks get no rest toggle and tipCon is shown in its place; the else
            // branch restores both for a reused row.
            tog_rest.gameObject.SetActive(false);
            tipCon.SetActive(true);
        }
        else
        {
            tog_rest.gameObject.SetActive(true);
            tipCon.SetActive(false);
        }
    }
}
