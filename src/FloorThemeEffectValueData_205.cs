/*
 * Floor prop heat modifier, flat or percentage: "15%" gives floorPropsHeatAddRate 0.15, and "15"
 * gives floorPropsHeatAddValue 15.
 */
using System;
using System.Collections.Generic;

public class FloorThemeEffectValueData_205 : EffectValueData
{
    public int floorPropsHeatAddValue;
    public float floorPropsHeatAddRate;

    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            floorPropsHeatAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            floorPropsHeatAddValue = int.Parse(str);
        }
    }
}
