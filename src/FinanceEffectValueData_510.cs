/*
 * Reads "cost_time" as two integers, e.g. "100_30"; a '%' or a decimal in either part makes
 * int.Parse throw.
 */
using System;

public class FinanceEffectValueData_510 : EffectValueData
{
    public int designCostAddValue;
    public int designTimeAddValue;
  
    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        designCostAddValue = int.Parse(empData[0]);

        designTimeAddValue = int.Parse(empData[1]);
    }
}
