/*
 * Reads a percentage into rate with or without the '%': "35" gives 0.35.
 */
using System;
using System.Collections.Generic;

public class NewsEffectValueData_3109 : EffectValueData
{
    public float rate;

    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
        }
        rate = float.Parse(str) * 0.01f;

    }
}
