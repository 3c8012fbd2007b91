/*
 * Parses a floor rent bonus as a flat integer or a percentage and adds it to StoreTalent's
 * totalRentAddValue and totalRentAddRate.
 */
using UnityEngine;

public class TalentEffectValueData_607:TalentEffectValueData
{
    public int floorRentCostAddValue;
    public float floorRentCostAddRate;
    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        if (index != -1)
        {
            // Only the first '%' is removed before parsing, so "8%" becomes a rate of 0.08 and
            // leaves the flat value at 0.
            str = str.Remove(index, 1);
            floorRentCostAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            floorRentCostAddValue = int.Parse(str);
        }
    }
    public override void ExecuteEffect()
    {
        StoreTalentData data = GameManager.GetInstance().StoreTalent;
        data.totalRentAddValue += floorRentCostAddValue;
        data.totalRentAddRate += floorRentCostAddRate;
    }
}
