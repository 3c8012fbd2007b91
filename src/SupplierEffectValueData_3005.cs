/*
 * Parses "visitorType^rate", so "3^15%" gives visitorType 3 and addRate 0.15. The number is always
 * read as a percentage, and the % sign is optional.
 */
using System.Collections.Generic;
using UnityEngine;

public class SupplierEffectValueData_3005 : EffectValueData
{
    public int visitorType;
    public float addRate;
    public override void EncodeString(string str)
    {
        string[] dataArrays = str.Split('^');
        visitorType = int.Parse(dataArrays[0]);
        str = dataArrays[1];
        int charIndex = str.IndexOf('%');
        if (charIndex != -1)
        {
            str = str.Remove(charIndex, 1);
        }
        addRate = float.Parse(str) * 0.01f;
    }
}
