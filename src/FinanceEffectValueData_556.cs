/*
 * Manager salary modifier: "20%" sets managerSalaryAddRate 0.2, and "20" sets
 * managerSalaryAddValue 20.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_556 : EffectValueData
{
	public int managerSalaryAddValue;
	public float managerSalaryAddRate;

	public override void EncodeString(string str)
	{
		int index = str.IndexOf('%');
		if (index != -1)
		{
			str = str.Remove(index, 1);
			managerSalaryAddRate = float.Parse(str) * 0.01f;
		}
		else
		{
			managerSalaryAddValue = int.Parse(str);
		}
	}
}
