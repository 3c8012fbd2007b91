/*
 * Parses "office_amount" for prop combo cost: "3_-10%" gives modPropsComboCostAddRate -0.1, and
 * "3_50" gives modPropsComboCostAddValue 50.
 */
using System;
using System.Collections.Generic;

public class ManagerEffectValueData_904 : ManagerEffectValueData
{
    public int modPropsComboCostAddValue;
    public float modPropsComboCostAddRate;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        officeType = (ClerkJobType)int.Parse(empData[0]);

        // Only element 1 is examined; extra '_' parts are ignored.
        str = empData[1];
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            modPropsComboCostAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            modPropsComboCostAddValue = int.Parse(str);
        }
    }
}
