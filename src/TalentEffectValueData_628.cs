/*
 * Parses an integer and adds it to GameManager.DefaultChangeFinanceCardCount, so repeated
 * execution stacks.
 */
using UnityEngine;

public class TalentEffectValueData_628 : TalentEffectValueData
{
    private int count;
    public override void EncodeString(string str)
    {
        count = int.Parse(str);
    }

    public override void ExecuteEffect()
    {
        GameManager.GetInstance().DefaultChangeFinanceCardCount += count;
    }
}
