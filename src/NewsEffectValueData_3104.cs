/*
 * Sets rate for a '%' string ("20%" gives 0.2) and otherwise sets value from the integer; only one
 * is assigned.
 */
using System;
using System.Collections.Generic;

public class NewsEffectValueData_3104 : EffectValueData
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
