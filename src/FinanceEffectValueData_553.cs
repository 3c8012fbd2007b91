/*
 * Parses "condition_tax": the first part is always an integer condition value, and the second is a
 * flat tax amount or a percentage rate, e.g. "500_10%".
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_553 : EffectValueData
{
	public int propSellPriceConditionValue;

	public int totalTaxAddValue;
	public float totalTaxAddRate;

	public override void EncodeString(string str)
	{
		string[] empData = str.Split('_');

		string temp = empData[0];


		// A '%' or a decimal here makes int.Parse throw; only the tax part may be a percentage.
		propSellPriceConditionValue = int.Parse(temp);

		temp = empData[1];
		int index = temp.IndexOf('%');
		if (index != -1)
		{
			temp = temp.Remove(index, 1);
			totalTaxAddRate = float.Parse(temp) * 0.01f;
		}
		else
		{
			totalTaxAddValue = int.Parse(temp);
		}
	}
}
