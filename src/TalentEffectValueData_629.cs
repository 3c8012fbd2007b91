/*
 * Parses a percentage and adds it as a fraction to StoreTalent.signPropPriceAddRate.
 */
using UnityEngine;

public class TalentEffectValueData_629 : TalentEffectValueData
{
    private float rate;
    public override void EncodeString(string str)
    {
        // Every '%' is stripped, so "25%" and "25" both give 0.25.
        str = str.Replace("%", "");
        rate = float.Parse(str) * 0.01f;
    }

    public override void ExecuteEffect()
    {
        GameManager.GetInstance().StoreTalent.signPropPriceAddRate += rate;
    }
}
