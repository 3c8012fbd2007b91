/*
 * Parses "audience_region_amount": two integers, then a flat or percentage purchase modifier, e.g.
 * "1_4_20%" gives visitorAudType 1, regionID 4 and floorVisitorPurchaseAddRate 0.2.
 */
using System;
using System.Collections.Generic;

public class FloorThemeEffectValueData_206 : EffectValueData
{
    public int visitorAudType;
    public int regionID;
    public int floorVisitorPurchaseAddValue;
    public float floorVisitorPurchaseAddRate;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        visitorAudType = int.Parse(empData[0]);
        regionID = int.Parse(empData[1]);

        // The third part decides value versus rate; fewer than two '_' separators make this index
        // throw.
        string temp = empData[2];
        int index = temp.IndexOf('%');
        if (index != -1)
        {
            temp = temp.Remove(index, 1);
            floorVisitorPurchaseAddRate = float.Parse(temp) * 0.01f;
        }
        else
        {
            floorVisitorPurchaseAddValue = int.Parse(temp);
        }
    }
}
