/*
 * Parses a percentage and adds it as a fraction to StoreTalent.clerkSalaryAddRate.
 */
using UnityEngine;

public class TalentEffectValueData_642 : TalentEffectValueData
{
    public float rate;
    public override void EncodeString(string str)
    {
        // Every '%' is removed, so "-10%" gives -0.1.
        str = str.Replace("%", "");
        rate = float.Parse(str) * 0.01f;
    }

    public override void ExecuteEffect()
    {
        GameManager.GetInstance().StoreTalent.clerkSalaryAddRate += rate;
    }
}
