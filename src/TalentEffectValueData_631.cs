/*
 * Parses a percentage and adds it as a fraction to StoreTalent.fireClerkAddRate.
 */
using UnityEngine;

public class TalentEffectValueData_631 : TalentEffectValueData
{
    private float rate;
    public override void EncodeString(string str)
    {
        // All '%' signs are removed before parsing, so "10%" gives a rate of 0.1.
        str = str.Replace("%", "");
        rate = float.Parse(str) * 0.01f;
    }

    public override void ExecuteEffect()
    {
        GameManager.GetInstance().StoreTalent.fireClerkAddRate += rate;
    }
}
