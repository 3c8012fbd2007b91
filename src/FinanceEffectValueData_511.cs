/*
 * popRate is always a percentage and the '%' is optional, so "8%" and "8" both give 0.08.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_511 : EffectValueData
{
	public float popRate;
	public override void EncodeString(string str)
	{
        int index = str.IndexOf('%');
        if (index != -1)
        {
          str = str.Remove(index, 1);
        }
        popRate = float.Parse(str) * 0.01f;
    }
}
