/*
 * addRate is always a percentage and the '%' is optional: "12%" and "12" both give 0.12.
 */
using System;
using System.Collections.Generic;

public class OfficeEffectValueData_1101 : EffectValueData
{
    public float addRate;

    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
        }

        addRate = float.Parse(str) * 0.01f;
    }
}
