/*
 * Parses a good-feedback rate, adds it to StoreTalent, then refreshes every floor value.
 */
using UnityEngine;

public class TalentEffectValueData_615 : TalentEffectValueData
{
    public float feedbackGoodEffectAddRate;
    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
        }
        // The number is read as a percent with or without '%', so "20" and "20%" both give 0.2.
        feedbackGoodEffectAddRate = float.Parse(str) * 0.01f;
    }
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().StoreTalent.feedbackGoodEffectAddRate += feedbackGoodEffectAddRate;
        MyStoreManager.GetInstance().RefreshAllFloorValue();
    }
}
