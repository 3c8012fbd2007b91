/*
 * Parses an integer design-time bonus and adds it to StoreTalent.designTimeAddValue, so repeated
 * execution stacks.
 */
using UnityEngine;

public class TalentEffectValueData_612 : TalentEffectValueData
{
    public int designTimeAddValue;
    public override void EncodeString(string str)
    {
        designTimeAddValue = int.Parse(str);
    }
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().StoreTalent.designTimeAddValue += designTimeAddValue;
    }
}
