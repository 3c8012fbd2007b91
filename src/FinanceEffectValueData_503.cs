/*
 * Parses "level^amount_level^amount" into two level-bound modifiers, e.g. "3^10%_5^20" gives
 * clerkLv1 3, salaryAddRate 0.1, clerkLv2 5 and clerkExpSpeedAddValue 20.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_503 : EffectValueData
{
    public int clerkLv1;
    public int salaryAddValue;
    public float salaryAddRate;
    public int clerkLv2;
    public int clerkExpSpeedAddValue;
    public float clerkExpSpeedAddRate;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        // The level before '^' is always an integer; the part after it is a flat value or, with
        // '%', a rate.
        string[] subData = empData[0].Split('^');
        clerkLv1 = int.Parse(subData[0]);

        string temp = subData[1];
        int index = temp.IndexOf('%');
        if (index != -1)
        {
            temp = temp.Remove(index, 1);
            salaryAddRate = float.Parse(temp) * 0.01f;
        }
        else
        {
            salaryAddValue = int.Parse(temp);
        }

        // The second group uses the same layout; a missing '^' in either group throws on
        // subData[1].
        subData = empData[1].Split('^');
        clerkLv2 = int.Parse(subData[0]);

        temp = subData[1];
        index = temp.IndexOf('%');
        if (index != -1)
        {
            temp = temp.Remove(index, 1);
            clerkExpSpeedAddRate = float.Parse(temp) * 0.01f;
        }
        else
        {
            clerkExpSpeedAddValue = int.Parse(temp);
        }
    }
}
