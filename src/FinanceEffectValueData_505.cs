/*
 * One buy-price modifier: "15%" sets buyPropPriceAddRate 0.15, "15" sets buyPropPriceAddValue 15,
 * and the unused field keeps its value.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_505 : EffectValueData
{
    public int buyPropPriceAddValue;
    public float buyPropPriceAddRate;

    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            buyPropPriceAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            buyPropPriceAddValue = int.Parse(str);
        }
    }
}
