/*
 * Reads a "source^type^amount" triple and adds the amount to the StoreTalent feedback counters
 * picked by source and type.
 */
using UnityEngine;

public class TalentEffectValueData_608:TalentEffectValueData
{
    public int feedbackSource;//反馈来源
    public int feedbackType;//反馈类型
    public int addValue;//fedBack增加量
    public override void EncodeString(string str)
    {
        //FeedBackSource^FeedbackType^AddValue
        string[] strs = str.Split('^');
        feedbackSource = int.Parse(strs[0]);
        feedbackType = int.Parse(strs[1]);
        addValue = int.Parse(strs[2]);
    }
    public override void ExecuteEffect()
    {
        // Source 0 means both clerk and visitor, 1 means visitor only and 2 means clerk only. Type
        // 0 adds to both the good and bad counters, 1 to good and 2 to bad. Any other source or
        // type changes nothing. For example, "1^2^5" adds 5 to visitorBadFeedbackAddValue alone,
        // while "0^0^3" adds 3 to all four counters.
        var data = GameManager.GetInstance().StoreTalent;
        //店员和顾客
        if (feedbackSource == 0)
        {
            //不好不喜欢
            if (feedbackType == 0)
            {
                data.clerkBadFeedbackAddValue += addValue;
                data.clerkGoodFeedbackAddValue += addValue;
                data.visitorBadFeedbackAddValue += addValue;
                data.visitorGoodFeedbackAddValue += addValue;
            }
            //喜欢
            else if (feedbackType == 1)
            {
                data.clerkGoodFeedbackAddValue += addValue;
                data.visitorGoodFeedbackAddValue += addValue;
            }
            //不喜欢
            else if (feedbackType == 2)
            {
                data.clerkBadFeedbackAddValue += addValue;
                data.visitorBadFeedbackAddValue += addValue;
            }
        }
        //顾客
        else if (feedbackSource == 1)
        {
            //不好不喜欢
            if (feedbackType == 0)
            {
                data.visitorBadFeedbackAddValue += addValue;
                data.visitorGoodFeedbackAddValue += addValue;
            }
            //喜欢
            else if (feedbackType == 1)
            {
                data.visitorGoodFeedbackAddValue += addValue;
            }
            //不喜欢
            else if (feedbackType == 2)
            {
                data.visitorBadFeedbackAddValue += addValue;
            }
        }
        //全部员工
        else if (feedbackSource == 2)
        {
            //不好不喜欢
            if (feedbackType == 0)
            {
                data.clerkBadFeedbackAddValue += addValue;
                data.clerkGoodFeedbackAddValue += addValue;
            }
            //喜欢
            else if (feedbackType == 1)
            {
                data.clerkGoodFeedbackAddValue += addValue;
            }
            //不喜欢
            else if (feedbackType == 2)
            {
                data.clerkBadFeedbackAddValue += addValue;
            }
        }
    }
}
