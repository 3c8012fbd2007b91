/*
 * Reads "office_chance" as two integers, e.g. "1_5" gives trainChanceAddValue 5.
 */
using System;

public class ManagerEffectValueData_902 : ManagerEffectValueData
{
    public int trainChanceAddValue;
    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        officeType = (ClerkJobType)int.Parse(empData[0]);
        trainChanceAddValue = int.Parse(empData[1]);
    }
}
