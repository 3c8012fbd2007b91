/*
 * Parses officeType and a percentage addRate; "3_30%" gives 0.3, and a missing '_' throws on
 * element 1.
 */
using System;
using System.Collections.Generic;

public class ManagerEffectValueData_915 : ManagerEffectValueData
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
