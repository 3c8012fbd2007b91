/*
 * Reads a salary modifier and a mood modifier from "salary_mood", each flat or percentage, e.g.
 * "200_10%" gives totalSalaryAddValue 200 and clerkMoodAddRate 0.1.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_502 : EffectValueData
{
    public int totalSalaryAddValue;
    public float totalSalaryAddRate;
    public int clerkMoodAddValue;
    public float clerkMoodAddRate;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        string temp = empData[0];
        // Only the first '%' is removed; a second one would make float.Parse fail.
        int index = temp.IndexOf('%');
        if (index != -1)
        {
            temp = temp.Remove(index, 1);
            totalSalaryAddRate = float.Parse(temp) * 0.01f;
        }
        else
        {
            totalSalaryAddValue = int.Parse(temp);
        }

        // The second element must exist, so the input needs at least one '_'.
        temp = empData[1];
        index = temp.IndexOf('%');
        if (index != -1)
        {
            temp = temp.Remove(index, 1);
            clerkMoodAddRate = float.Parse(temp) * 0.01f;
        }
        else
        {
            clerkMoodAddValue = int.Parse(temp);
        }
    }
}
