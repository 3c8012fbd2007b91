/*
 * Parses an integer and adds it to StoreTalent.clerkGetSkillAddValue.
 */
using UnityEngine;

public class TalentEffectValueData_634 : TalentEffectValueData
{
    private int rate;
    public override void EncodeString(string str)
    {
        rate = int.Parse(str);
    }

    public override void ExecuteEffect()
    {
        // The value is added rather than assigned, so repeated executions stack.
        GameManager.GetInstance().StoreTalent.clerkGetSkillAddValue += rate;
    }
}
