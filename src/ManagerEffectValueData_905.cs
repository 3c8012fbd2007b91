/*
 * Parses "office_amount" into a design cost modifier, flat or percentage: "1_20%" gives
 * designCostAddRate 0.2.
 */
using System;
using System.Collections.Generic;

public class ManagerEffectValueData_905 : ManagerEffectValueData
{
    public int designCostAddValue;
    public float designCostAddRate;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        officeType = (ClerkJobType)int.Parse(empData[0]);

        str = empData[1];
        // With no '%', the amount is an integer and goes to designCostAddValue.
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            designCostAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            designCostAddValue = int.Parse(str);
        }
    }
}
