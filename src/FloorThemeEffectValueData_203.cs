/*
 * Sets rate when the text has a '%' ("40%" gives 0.4) and otherwise sets value from the integer;
 * never both.
 */
using System;
using System.Collections.Generic;

public class FloorThemeEffectValueData_203 : EffectValueData
{
    public int value;
    public float rate;

    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            rate = float.Parse(str) * 0.01f;
        }
        else
        {
            value = int.Parse(str);
        }
    }
}
