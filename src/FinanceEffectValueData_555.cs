/*
 * Case purchase cost modifier, flat or percentage; "-5%" gives buyCaseCostAddRate -0.05.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_555 : EffectValueData
{
	public int buyCaseCostAddValue;
	public float buyCaseCostAddRate;

    public override void EncodeString(string str)
    {
		int index = str.IndexOf('%');
		if (index != -1)
		{
			str = str.Remove(index, 1);
		    buyCaseCostAddRate = float.Parse(str) * 0.01f;
        }
		else
        {
			buyCaseCostAddValue = int.Parse(str);
		}
	}
}
