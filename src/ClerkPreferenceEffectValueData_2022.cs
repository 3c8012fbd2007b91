/*
 * Converts a value like "12%" to rate 0.12 by dropping every '%' and scaling by 0.01.
 */
using System;

public class ClerkPreferenceEffectValueData_2022 : EffectValueData
{
    public float rate;

    public override void EncodeString(string str)
    {
        str = str.Replace("%", "");
        rate = float.Parse(str) * 0.01f;
    }
}
