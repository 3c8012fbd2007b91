/*
 * Reads two integers from "min^max" and subtracts them from GameManager's interviewer lifetime
 * bounds.
 */
using UnityEngine;

public class TalentEffectValueData_613 : TalentEffectValueData
{
    public int setInterviewerLifeTimeMin;
    public int setInterviewerLifeTimeMax;
    public override void EncodeString(string str)
    {
        //SetInterviewerLifeTimeMin^SetInterviewerLifeTimeMax
        string[] strs = str.Split('^');
        setInterviewerLifeTimeMin = int.Parse(strs[0]);
        setInterviewerLifeTimeMax = int.Parse(strs[1]);
    }
    public override void ExecuteEffect()
    {
        // The values are subtracted from the current bounds rather than assigned, so each
        // execution lowers both bounds again.
        GameManager.GetInstance().InterviewerLifeTimeMin -= setInterviewerLifeTimeMin;
        GameManager.GetInstance().InterviewerLifeTimeMax -= setInterviewerLifeTimeMax;
    }
}
