/*
 * Reads "office_region" as two integers, e.g. "1_7" gives regionID 7.
 */
using System;

public class ManagerEffectValueData_909 : ManagerEffectValueData
{
    public int regionID;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        officeType = (ClerkJobType)int.Parse(empData[0]);
        regionID = int.Parse(empData[1]);
    }
}
