/*
 * Parses "visitor^rate", where the rate is always a percentage and the '%' is optional: "2^15%"
 * gives visitorType 2 and rate 0.15.
 */
using System;
using System.Collections.Generic;

public class NewsEffectValueData_3103 : EffectValueData
{
    public int visitorType;
    public float rate;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('^');
        visitorType = int.Parse(empData[0]);

        int index = empData[1].IndexOf('%');
        if (index != -1)
        {
            // The array element is overwritten so the parse below sees the cleaned text.
            empData[1] = empData[1].Remove(index, 1);
        }

        rate = float.Parse(empData[1]) * 0.01f;
    }
}
