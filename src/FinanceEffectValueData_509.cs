/*
 * Clerk-signing modifier, read as a rate when a '%' is present and as a flat integer otherwise;
 * "12%" gives signClerkAddRate 0.12.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_509 : EffectValueData
{
    public int signClerkAddValue;
    public float signClerkAddRate;
    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            signClerkAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            signClerkAddValue = int.Parse(str);
        }
    }
}
