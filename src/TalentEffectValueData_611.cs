/*
 * Parses a design cost bonus as a flat integer or a percentage and adds both parsed fields to
 * StoreTalent.
 */
using UnityEngine;

public class TalentEffectValueData_611 : TalentEffectValueData
{
    public int designCostAddValue;
    public float designCostAddRate;
    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        if (index != -1)
        {
            // "10%" gives a rate of 0.1 and keeps the flat value at 0, so the flat total is
            // unchanged on execute.
            str = str.Remove(index, 1);
            designCostAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            designCostAddValue = int.Parse(str);
        }
    }
    public override void ExecuteEffect()
    {
        var data = GameManager.GetInstance().StoreTalent;
        data.designCostAddValue += designCostAddValue;
        data.designCostAddRate += designCostAddRate;
    }
}
