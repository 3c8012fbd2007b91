/*
 * Parses "cost_time" for new floors, each part flat or percentage: "10%_-2" gives
 * newFloorCostAddRate 0.1 and newFloorTimeAddValue -2.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_551 : EffectValueData
{
	public int newFloorCostAddValue;
	public float newFloorCostAddRate;
    public int newFloorTimeAddValue;
    public float newFloorTimeAddRate;

    public override void EncodeString(string str)
	{
		string[] empData = str.Split('_');

		string temp = empData[0];
		// Only the first '%' is removed before parsing; the non-matching field of each pair is not
		// assigned.
		int index = temp.IndexOf('%');
		if (index != -1)
		{
			temp = temp.Remove(index, 1);
			newFloorCostAddRate = float.Parse(temp) * 0.01f;
		}
		else
		{
			newFloorCostAddValue = int.Parse(temp);
		}

		// A missing '_' leaves no element 1, so this lookup throws.
		temp = empData[1];
        index = temp.IndexOf('%');
        if (index != -1)
        {
            temp = temp.Remove(index, 1);
            newFloorTimeAddRate = float.Parse(temp) * 0.01f;
        }
        else
        {
			newFloorTimeAddValue = int.Parse(temp);
		}
	}
}
