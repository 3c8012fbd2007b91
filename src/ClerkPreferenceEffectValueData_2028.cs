/*
 * Parses rate as a percentage: every '%' is removed, and "75%" gives 0.75.
 */
using System;

public class ClerkPreferenceEffectValueData_2028 : EffectValueData
{
    public float rate;
    public override void EncodeString(string str)
    {
        str = str.Replace("%", "");
        rate = float.Parse(str) * 0.01f;
    }
}
