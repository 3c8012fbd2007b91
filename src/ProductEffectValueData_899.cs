/*
 * Parses "type^addValue" into two integers, so "2^50" gives type 2 and addValue 50.
 */
using UnityEngine;

public class ProductEffectValueData_899 : EffectValueData
{
    public int type;
    public int addValue;
    public override void EncodeString(string str)
    {
        string[] dataArrays = str.Split('^');
        type = int.Parse(dataArrays[0]);
        addValue = int.Parse(dataArrays[1]);
    }
}
