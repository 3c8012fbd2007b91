/*
 * Parses "supplierID^visitorType^amount" into three numbers. The amount is parsed as an integer
 * and stored in the float addValue, so "12^3^40" gives 40.
 */
using UnityEngine;

public class SupplierEffectValueData_3004 : EffectValueData
{
    public int supplierID;
    public int visitorType;
    public float addValue;
    public override void EncodeString(string str)
    {
        string[] dataArrays = str.Split('^');
        supplierID = int.Parse(dataArrays[0]);
        visitorType = int.Parse(dataArrays[1]);
        addValue = int.Parse(dataArrays[2]);
    }
}
