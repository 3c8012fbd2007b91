/*
 * Reads "trigger_condition_amount" and adds the amount to the visitor's "feedBackValue".
 */
using UnityEngine;

public class VisitorEffectValueData_701:VisitorEffectValueData
{
    public int condition;
    public int feedbackAddValue;
    public override void EncodeString(string str)
    {
        string[] strs = str.Split('_');
        triggerID = int.Parse(strs[0]);
        condition = int.Parse(strs[1]);
        feedbackAddValue = int.Parse(strs[2]);
    }
    public override void ExecuteEffect(StoreVisitorEntityData svEtyDA)
    {
        int fb;
        svEtyDA.TryGetExecuteData("feedBackValue",out fb);
        // Condition 0 always applies. Any other condition must equal TopAudienceType of the case
        // box stored under "scbEtyDA".
        if (condition == 0)
        {
            fb += feedbackAddValue;
        }
        else
        {
            StoreCaseBoxEntityData scbEtyDA;
            svEtyDA.TryGetExecuteData("scbEtyDA", out scbEtyDA);
            if (scbEtyDA.TopAudienceType == condition)
            {
                fb += feedbackAddValue;
            }
        }
        // The value is written back even when no bonus applied.
        svEtyDA.SetExecuteData("feedBackValue",fb);
    }
}
