/*
 * Parses two rates from "a%_b%", e.g. "5%_10%" gives popRate 0.05 and totalTaxAddRate 0.1; each
 * half must contain a '%'.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_514 : EffectValueData
{
    public float popRate;
    public float totalTaxAddRate;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        string temp = empData[0];
        popRate = float.Parse(temp.Remove(temp.IndexOf('%'), 1)) * 0.01f;

        temp = empData[1];
        totalTaxAddRate = float.Parse(temp.Remove(temp.IndexOf('%'), 1)) * 0.01f;
    }
}
