/*
 * Strips all '%' characters and scales by 0.01, so "-10%" gives rate -0.1.
 */
using System;

public class ClerkPreferenceEffectValueData_2025 : EffectValueData
{
    public float rate;

    public override void EncodeString(string str)
    {
        str = str.Replace("%", "");
        rate = float.Parse(str) * 0.01f;
    }
}
