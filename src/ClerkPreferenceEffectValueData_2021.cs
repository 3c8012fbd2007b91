/*
 * Parses a percentage into rate: all '%' signs are stripped, then "40%" becomes 0.4.
 */
using System;

public class ClerkPreferenceEffectValueData_2021 : EffectValueData
{
    public float rate;

    public override void EncodeString(string str)
    {
        str = str.Replace("%", "");
        rate = float.Parse(str) * 0.01f;
    }
}
