/*
 * Floor prop price modifier: "10%" gives floorPropsPriceAddRate 0.1 and "10" gives
 * floorPropsPriceAddValue 10; the other field is untouched.
 */
using System;
using System.Collections.Generic;

public class FloorThemeEffectValueData_201 : EffectValueData
{
    public int floorPropsPriceAddValue;
    public float floorPropsPriceAddRate;

    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            floorPropsPriceAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            floorPropsPriceAddValue = int.Parse(str);
        }
    }
}
