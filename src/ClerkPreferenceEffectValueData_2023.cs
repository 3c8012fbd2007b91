/*
 * Same percentage rule: "5" and "5%" both yield rate 0.05 once the '%' is removed.
 */
using System;

public class ClerkPreferenceEffectValueData_2023 : EffectValueData
{
    public float rate;

    public override void EncodeString(string str)
    {
        str = str.Replace("%", "");
        rate = float.Parse(str) * 0.01f;
    }
}
