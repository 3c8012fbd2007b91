/*
 * Turns a percentage string into rate, removing every '%' first, so "25%" gives 0.25.
 */
using System;

public class ClerkPreferenceEffectValueData_2020 : EffectValueData
{
    public float rate;

    public override void EncodeString(string str)
    {
        str = str.Replace("%", "");
        rate = float.Parse(str) * 0.01f;
    }
}
