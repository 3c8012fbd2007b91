/*
 * Reads a percentage into rate; "150%" becomes 1.5, since the number is multiplied by 0.01.
 */
using System;

public class ClerkPreferenceEffectValueData_2024 : EffectValueData
{
    public float rate;

    public override void EncodeString(string str)
    {
        str = str.Replace("%", "");
        rate = float.Parse(str) * 0.01f;
    }
}
