/*
 * Parses "level^amount", e.g. "3^15%" gives propLv 3 and buyPropPriceAddRate 0.15; the level is
 * always an integer.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_557 : EffectValueData
{
	public int propLv;

    public int buyPropPriceAddValue;
    public float buyPropPriceAddRate;

    public override void EncodeString(string str)
	{
		string[] empData = str.Split('^');

		propLv = int.Parse(empData[0]);

		string temp = empData[1];
        // Without a '%' the amount goes to buyPropPriceAddValue; a missing '^' throws on element
        // 1.
        int index = temp.IndexOf('%');
        if (index != -1)
        {
            temp = temp.Remove(index, 1);
            buyPropPriceAddRate = float.Parse(temp) * 0.01f;
        }
        else
        {
            buyPropPriceAddValue = int.Parse(temp);
        }
    }
}
