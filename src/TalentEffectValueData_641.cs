/*
 * Parses a percentage and adds it as a fraction to StoreTalent.clerkGoodMoodAddAbilitycoefficient.
 */
using UnityEngine;

public class TalentEffectValueData_641 : TalentEffectValueData
{
    public float rate;
    public override void EncodeString(string str)
    {
        // The '%' is optional, so "15%" and "15" both give 0.15.
        str = str.Replace("%", "");
        rate = float.Parse(str) * 0.01f;
    }

    public override void ExecuteEffect()
    {
        GameManager.GetInstance().StoreTalent.clerkGoodMoodAddAbilitycoefficient += rate;
    }
}
