/*
 * Parses a clerk-training bonus as a flat integer or a percentage and adds both fields to
 * StoreTalent.
 */
using UnityEngine;

public class TalentEffectValueData_637 : TalentEffectValueData
{
    public int value;
    public float rate;
    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            // "30%" gives a rate of 0.3 and leaves the flat value at 0.
            rate = float.Parse(str) * 0.01f;
        }
        else
        {
            value = int.Parse(str);
        }
    }

    public override void ExecuteEffect()
    {
        StoreTalentData data = GameManager.GetInstance().StoreTalent;
        // The rate goes to trainClerkAddRateRate and the flat value goes to
        // trainClerkAddRateValue.
        data.trainClerkAddRateRate += rate;
        data.trainClerkAddRateValue += value;
    }
}
