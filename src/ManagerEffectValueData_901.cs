/*
 * Parses "office_amount": officeType comes from the first part, then a flat or percentage
 * efficiency bonus, e.g. "2_15%" gives managerEffAddRate 0.15.
 */
using System;
using System.Collections.Generic;

public class ManagerEffectValueData_901 : ManagerEffectValueData
{
    public int managerEffAddValue;
    public float managerEffAddRate;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        officeType = (ClerkJobType)int.Parse(empData[0]);

        // str is reused for the second part, so the original input is no longer available below.
        str = empData[1];
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            managerEffAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            managerEffAddValue = int.Parse(str);
        }
    }
}
