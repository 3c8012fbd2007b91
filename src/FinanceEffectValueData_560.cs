/*
 * Tax modifier: "3%" gives totalTaxAddRate 0.03; without a '%' the text is parsed into
 * totalTaxAddValue.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_560 : EffectValueData
{
	public int totalTaxAddValue;
	public float totalTaxAddRate;

	public override void EncodeString(string str)
	{
		int index = str.IndexOf('%');
		if (index != -1)
		{
			str = str.Remove(index, 1);
			totalTaxAddRate = float.Parse(str) * 0.01f;
		}
		else
		{
			totalTaxAddValue = int.Parse(str);
		}
	}
}
