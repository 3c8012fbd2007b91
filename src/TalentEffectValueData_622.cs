/*
 * Parses an integer and assigns it to GameManager.ClerkInitSoure, replacing any earlier value.
 */
using UnityEngine;

public class TalentEffectValueData_622 : TalentEffectValueData
{
    public int source;
    public override void EncodeString(string str)
    {
        source = int.Parse(str);
    }

    public override void ExecuteEffect()
    {
        GameManager.GetInstance().ClerkInitSoure = source;
    }
}
