/*
 * Parses "supplier^value" as two integers, e.g. "12^3" gives supplierID 12 and value 3.
 */
using System;

public class NewsEffectValueData_3102 : EffectValueData
{
    public int supplierID;
    public int value;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('^');
        supplierID = int.Parse(empData[0]);
        value = int.Parse(empData[1]);
    }
}
