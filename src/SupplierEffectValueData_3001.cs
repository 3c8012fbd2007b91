/*
 * Parses "supplierID^rate", so "12^20%" gives supplierID 12 and addRate 0.2. The % sign is
 * optional, and "12^20" gives the same result.
 */
using System.Collections.Generic;
using UnityEngine;

public class SupplierEffectValueData_3001 : EffectValueData
{
    public int supplierID;
    public float addRate;
    public override void EncodeString(string str)
    {
        string[] dataArrays = str.Split('^');
        supplierID = int.Parse(dataArrays[0]);
        str = dataArrays[1];
        int charIndex = str.IndexOf('%');
        if (charIndex != -1)
        {
            str = str.Remove(charIndex, 1);
        }
        addRate = float.Parse(str) * 0.01f;
    }
}
