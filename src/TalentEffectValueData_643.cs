/*
 * Parses a percentage and adds it as a fraction to StoreTalent.clerkPotentialAddRate.
 */
using UnityEngine;

public class TalentEffectValueData_643 : TalentEffectValueData
{
    public float rate;
    public override void EncodeString(string str)
    {
        // Every '%' is removed, so "5%" gives 0.05.
        str = str.Replace("%", "");
        rate = float.Parse(str) * 0.01f;
    }

    public override void ExecuteEffect()
    {
        GameManager.GetInstance().StoreTalent.clerkPotentialAddRate += rate;
    }
}
