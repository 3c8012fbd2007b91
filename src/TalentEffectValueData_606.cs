/*
 * Parses a tax bonus as a flat integer or a percentage and adds both fields to the shared
 * StoreTalent totals. One string sets only one field, so the other adds 0. For example, "15%"
 * gives a rate of 0.15.
 */
using UnityEngine;

public class TalentEffectValueData_606 : TalentEffectValueData
{
    public int totalTaxAddValue;
    public float totalTaxAddRate;
    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            totalTaxAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            totalTaxAddValue = int.Parse(str);
        }
    }
    public override void ExecuteEffect()
    {
        var data = GameManager.GetInstance().StoreTalent;
        data.totalTaxAddValue += totalTaxAddValue;
        data.totalTaxAddRate += totalTaxAddRate;
    }
}
