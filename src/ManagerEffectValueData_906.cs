/*
 * Reads "office_time" as two integers, e.g. "2_-5" gives designTimeAddValue -5.
 */
using System;

public class ManagerEffectValueData_906 : ManagerEffectValueData
{
    public int designTimeAddValue;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');
        officeType = (ClerkJobType)int.Parse(empData[0]);
        designTimeAddValue = int.Parse(empData[1]);
    }
}
