/*
 * Turns a percentage string into a fraction: "20%" gives rate 0.2, and a plain number is treated
 * the same way.
 */
using System;

public class ClerkPreferenceEffectValueData_2026 : EffectValueData
{
    public float rate;
    public override void EncodeString(string str)
    {
        str = str.Replace("%", "");
        rate = float.Parse(str) * 0.01f;
    }
}
