/*
 * Parses two '_'-separated modifiers, each a flat integer or a percentage: "10%_5" sets
 * signPropCostAddRate 0.1 and buyPropPriceAddValue 5.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_501 : EffectValueData
{
	public int signPropCostAddValue;
	public float signPropCostAddRate;
    public int buyPropPriceAddValue;
    public float buyPropPriceAddRate;

    public override void EncodeString(string str)
	{
		string[] empData = str.Split('_');

		string temp = empData[0];
		int index = temp.IndexOf('%');
		// A '%' selects the rate field; only that field is assigned and its partner is left
		// untouched.
		if (index != -1)
		{
			temp = temp.Remove(index, 1);
			signPropCostAddRate = float.Parse(temp) * 0.01f;
		}
		else
		{
			signPropCostAddValue = int.Parse(temp);
		}

		// Without a '_' the split has one element and this index throws; parts after the second
		// are ignored.
		temp = empData[1];
        index = temp.IndexOf('%');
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
