/*
 * Parses "supplierID^visitorType^rate", so "12^3^20%" gives 12, 3 and addRate 0.2. The third part
 * is always read as a percentage, with or without the % sign.
 */
using System.Collections.Generic;
using UnityEngine;

public class SupplierEffectValueData_3003 : EffectValueData
{
    public int supplierID;
    public int visitorType;
    public float addRate;
    public override void EncodeString(string str)
    {
        string[] dataArrays = str.Split('^');
        supplierID = int.Parse(dataArrays[0]);
        visitorType = int.Parse(dataArrays[1]);
        str = dataArrays[2];
        int charIndex = str.IndexOf('%');
        if (charIndex != -1)
        {
            str = str.Remove(charIndex, 1);
        }
        addRate = float.Parse(str) * 0.01f;
    }
}
