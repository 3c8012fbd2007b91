/*
 * Clerk bad-feedback modifier: with a '%' it sets clerkBadFeedbackAddRate ("25%" gives 0.25);
 * otherwise it sets clerkBadFeedbackAddValue.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_554 : EffectValueData
{
    public int clerkBadFeedbackAddValue;
    public float clerkBadFeedbackAddRate;


    public override void EncodeString(string str)
    {
         int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            clerkBadFeedbackAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            clerkBadFeedbackAddValue = int.Parse(str);
        }
    }
}
