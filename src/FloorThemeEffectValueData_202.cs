/*
 * Requires a '%' in the value: "30%" gives rate 0.3.
 */
using System;
using System.Collections.Generic;

public class FloorThemeEffectValueData_202 : EffectValueData
{
    public float rate;

    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        str = str.Remove(index, 1);
        rate = float.Parse(str) * 0.01f;
    }
}
