/*
 * Parses a whole number and adds it to StoreTalent.findVisitorAddValue, despite the field's name.
 */
using UnityEngine;

public class TalentEffectValueData_632 : TalentEffectValueData
{
    private int rate;
    public override void EncodeString(string str)
    {
        rate = int.Parse(str);
    }

    public override void ExecuteEffect()
    {
        // The value is added, not assigned, so every execution stacks.
        GameManager.GetInstance().StoreTalent.findVisitorAddValue += rate;
    }
}
