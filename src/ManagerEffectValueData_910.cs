/*
 * Parses "office_region_amount": two integers, then a flat or percentage modifier, e.g. "1_3_25%"
 * gives regionID 3 and advAddRate 0.25.
 */
using System;
using System.Collections.Generic;

public class ManagerEffectValueData_910 : ManagerEffectValueData
{
    public int regionID;
    public int advAddValue;
    public float advAddRate;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        officeType = (ClerkJobType)int.Parse(empData[0]);
        regionID = int.Parse(empData[1]);

        // The third part must exist, so the input needs two '_' separators.
        str = empData[2];
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            advAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            advAddValue = int.Parse(str);
        }
    }
}
