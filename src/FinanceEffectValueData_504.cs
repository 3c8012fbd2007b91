/*
 * Splits "cost_time" into two talent modifiers, each flat or percentage, e.g. "-20%_30" gives
 * talentCostAddRate -0.2 and talentTimeAddValue 30.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_504 : EffectValueData
{
    public int talentCostAddValue;
    public float talentCostAddRate;
    public int talentTimeAddValue;
    public float talentTimeAddRate;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        string temp = empData[0];
        // IndexOf returns -1 when no '%' is present, which sends the text to int.Parse instead.
        int index = temp.IndexOf('%');
        if (index != -1)
        {
            temp = temp.Remove(index, 1);
            talentCostAddRate = float.Parse(temp) * 0.01f;
        }
        else
        {
            talentCostAddValue = int.Parse(temp);
        }

        // The time part follows the same rule; only one field of each value/rate pair gets
        // assigned.
        temp = empData[1];
        index = temp.IndexOf('%');
        if (index != -1)
        {
            temp = temp.Remove(index, 1);
            talentTimeAddRate = float.Parse(temp) * 0.01f;
        }
        else
        {
            talentTimeAddValue = int.Parse(temp);
        }
    }
}
