/*
 * Total-salary modifier: a '%' makes it a rate ("8%" gives 0.08); otherwise it is a flat integer
 * amount, and only one of the two fields is set.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_506 : EffectValueData
{
    public int totalSalaryAddValue;
    public float totalSalaryAddRate;

    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            totalSalaryAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            totalSalaryAddValue = int.Parse(str);
        }
    }
}
