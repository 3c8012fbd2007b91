/*
 * Parses "supplier^rate", where the rate is always a percentage and the '%' is optional: "4^20%"
 * gives supplierID 4 and rate 0.2.
 */
using System;
using System.Collections.Generic;

public class NewsEffectValueData_3110 : EffectValueData
{
    public int supplierID;
    public float rate;
    public override void EncodeString(string str)
    {
        string[] empData = str.Split('^');
        supplierID = int.Parse(empData[0]);
        // A missing '^' leaves no element 1, so this access throws.
        int index = empData[1].IndexOf('%');
        if (index != -1)
        {
            empData[1] = empData[1].Remove(index, 1);
        }

        rate = float.Parse(empData[1]) * 0.01f;
    }
}
