/*
 * Parses "type^amount" for case maintenance: "2^50" gives caseType 2 and caseMaintainCostAddValue
 * 50, while "2^5%" sets the rate 0.05 instead.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_558 : EffectValueData
{
	public int caseType;

    public int caseMaintainCostAddValue;
    public float caseMaintainCostAddRate;

    public override void EncodeString(string str)
	{
        string[] empData = str.Split('^');

        // caseType must be an integer; the amount after '^' may be flat or percentage.
        caseType = int.Parse(empData[0]);

        string temp = empData[1];
        int index = temp.IndexOf('%');
        if (index != -1)
        {
            temp = temp.Remove(index, 1);
            caseMaintainCostAddRate = float.Parse(temp) * 0.01f;
        }
        else
        {
            caseMaintainCostAddValue = int.Parse(temp);
        }
    }
}
