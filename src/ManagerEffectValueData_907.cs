/*
 * Parses "office_amount" into a case cost modifier: "4_8%" gives modCaseCostAddRate 0.08, and
 * "4_8" gives modCaseCostAddValue 8.
 */
using System;
using System.Collections.Generic;

public class ManagerEffectValueData_907 : ManagerEffectValueData
{
    public int modCaseCostAddValue;
    public float modCaseCostAddRate;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        officeType = (ClerkJobType)int.Parse(empData[0]);

        str = empData[1];
        // Only one field of the value/rate pair is assigned on each call.
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            modCaseCostAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            modCaseCostAddValue = int.Parse(str);
        }
    }
}
