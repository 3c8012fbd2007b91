/*
 * Parses "type^value" into two integers, so "2^5" gives type 2 and value 5.
 */
using UnityEngine;

public class SupplierEffectValueData_3007 : EffectValueData
{
    public int type;
    public int value;
    public override void EncodeString(string str)
    {
        string[] dataArrays = str.Split('^');
        type = int.Parse(dataArrays[0]);
        value = int.Parse(dataArrays[1]);
    }
}
