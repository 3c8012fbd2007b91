/*
 * Fills the clerk detail panel inside the entity info window. InitUI finds the text fields and
 * takes a clerk image and an HP widget from their pools, placing both at their anchors. SetData
 * writes the name, HP state and a still portrait, builds a colour-coded list of all duty types,
 * and then calls RenderMood. RenderMood lists the reasons behind the clerk's mood. ShowUI and
 * HideUI also show and hide the HP widget explicitly.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreClerkEntityInfoUI : BaseUI
{
    StoreEntityInfoUI hostUI;
    public StoreClerkEntityInfoUI(GameObject _assets, StoreEntityInfoUI _hostUI) : base(_assets)
    {
        hostUI = _hostUI;
    }

    ClerkImageUI clerkUI;
    CommonClerkHpUI hpUI;
    UnityEngine.UI.Text txt_name;
    UnityEngine.UI.Text txt_duty;

    Text txt_content;

    protected override void InitUI()
    {
        base.InitUI();
        txt_name = transfrom.Find("txt_name").GetComponent<Text>();
        txt_duty = transfrom.Find("txt_duty").GetComponent<Text>();

        txt_content = transfrom.Find("txt_content").GetComponent<Text>();

        clerkUI = ClerkImageUI.GetNewEntity();
        // Scale and anchored position are reset after reparenting so a pooled image sits at the
        // anchor at unit scale whatever state it was left in.
        clerkUI.SetParent(transfrom.Find("item").Find("ClerkImageUI"));
        clerkUI.transfrom.localScale = Vector3.one;
        clerkUI.transfrom.anchoredPosition = Vector2.zero;

        hpUI = CommonClerkHpUI.GetNewEntity();
        hpUI.SetParent(transfrom.Find("CommonClerkHpUI"));
        hpUI.transfrom.localScale = Vector3.one;
        hpUI.transfrom.anchoredPosition = Vector2.zero;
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

    ClerkData clerkDA;
    public void SetData(ClerkData _clerkDA)
    {
        clerkDA = _clerkDA;
        txt_name.text = clerkDA.ColorName;
        hpUI.SetState(clerkDA);
        clerkUI.SetData(clerkDA);
        clerkUI.StopAnima();

        string dutyStr = "";
        int val_dutyMood;
        // Every ClerkDutyType value is listed. Duties the clerk lacks are grey, and held ones are
        // green, red or amber by whether the preference value is positive, negative or zero. Each
        // entry ends with a space.
        foreach(ClerkDutyType dutyType in System.Enum.GetValues(typeof(ClerkDutyType)))
        {
            if(clerkDA.HasDuty(dutyType))
            {
                val_dutyMood = clerkDA.GetDuty喜好程度(dutyType);
                if(val_dutyMood > 0)
                {
                    dutyStr += "<color=#00ff00>" + dutyType.ToString() + "</color> ";
                }
                else if(val_dutyMood < 0)
                {
                    dutyStr += "<color=#ff0000>" + dutyType.ToString() + "</color> ";
                }
                else
                {
                    dutyStr += "<color=#ffcc00>" + dutyType.ToString() + "</color> ";
                }
            }
            else
            {
                dutyStr += "<color=#aaaaaa>" + dutyType.ToString() + "</color> ";
            }
        }
        txt_duty.text = dutyStr;

        RenderMood();
    }

    /// <summary>
    /// The job line always comes first. After it come one line each for a non-zero salary attitude,
    /// duty mood and tiredness, one line when the work-day mood is exactly 5 or 10, and one line
    /// per otherMood key.
    /// </summary>
    private void RenderMood()
    {

        ConfigManager cfg = ConfigManager.GetInstance();
        int moodCount = 0;
        int moodValue;
        string content = "";
        content = "<color=#00ff00>他在店里的职位为 " + clerkDA.JobName + " 。</color>";
        moodCount++;
        //目标对薪水的态度
        ClerkSalaryMoodVO salaryVO = clerkDA.GetClerkSalaryMoodVO();
        // A zero salary mood adds no line, and the sign of a non-zero one picks green or red.
        if (salaryVO.mood != 0)
        {
            if (salaryVO.mood > 0)
            {
                content += "\n<color=#00ff00>他对目前的薪水感到 " + salaryVO.attitudeText + " 。</color>";
            }
            else
            {
                content += "\n<color=#ff0000>他对目前的薪水感到 " + salaryVO.attitudeText + " 。</color>";
            }
            moodCount++;
        }
        //目标对工作安排
        moodValue = clerkDA.moodDA.GetDutyMood();
        if(moodValue != 0)
        {
            if(moodValue > 0)
            {
                content += "\n他 <color=#00ff00>很满意</color> 自己的工作安排 。";
            }
            else
            {
                content += "\n他 <color=#ff0000>不满意</color> 自己的工作安排 。";
            }
            moodCount++;
        }

        //目标对自己工作累不累
        moodValue = clerkDA.moodDA.GetTiredMood();
        // Any non-zero tired mood, positive or negative, produces the same fatigue line.
        if(moodValue != 0)
        {
            content += "\n他的工作太繁重了，感到很 <color=#ff0000>疲劳</color> 。";
            moodCount++;
        }

        //目标对小店产生了感情
        moodValue = clerkDA.moodDA.GetWorkDayMood();
        // Only the exact values 5 and 10 add a line; any other work-day mood adds nothing.
        if(moodValue == 5)
        {
            content += "\n他对小店有一丝亲切感 。";
            moodCount++;
        }
        else if(moodValue == 10)
        {
            content += "\n他对小店有深深的感情 。";
            moodCount++;
        }


        ClerkMoodIndexVO moodVO;
        foreach (string moodIndex_str in clerkDA.moodDA.otherMood.Keys)
        {
            // otherMood keys are strings parsed as mood index ids, so a key that is not an integer
            // makes int.Parse throw. The configured moodText for each id becomes one line.
            moodValue = int.Parse(moodIndex_str);
            moodVO = cfg.GetClerkMoodIndexVO(moodValue);
            content += "\n" + moodVO.moodText;
            moodCount++;
        }

        txt_content.text = content;
    }
}
