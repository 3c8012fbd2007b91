/*
 * Uses the "office_rate" layout: officeType from part one and addRate from part two scaled by
 * 0.01, e.g. "1_5" gives 0.05.
 */
using System;
using System.Collections.Generic;

public class ManagerEffectValueData_914 : ManagerEffectValueData
{
    public float addRate;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        officeType = (ClerkJobType)int.Parse(empData[0]);

        str = empData[1];
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
        }

        addRate = float.Parse(str) * 0.01f;
    }
}
