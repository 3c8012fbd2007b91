/*
 * Rent modifier: a '%' makes it totalRentAddRate ("6%" gives 0.06); otherwise the text goes to
 * totalRentAddValue.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_559 : EffectValueData
{
	public int totalRentAddValue;
	public float totalRentAddRate;

	public override void EncodeString(string str)
	{
		int index = str.IndexOf('%');
		if (index != -1)
		{
			str = str.Remove(index, 1);
			totalRentAddRate = float.Parse(str) * 0.01f;
		}
		else
		{
			totalRentAddValue= int.Parse(str);
		}
	}
}
