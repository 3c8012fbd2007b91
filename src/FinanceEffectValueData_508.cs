/*
 * Parses "tax_combo" into two modifiers, each flat or percentage: "5%_2" gives totalTaxAddRate
 * 0.05 and comboEffectAddValue 2.
 */
using System;
using System.Collections.Generic;

public class FinanceEffectValueData_508 : EffectValueData
{
    public int totalTaxAddValue;
    public float totalTaxAddRate;
    public int comboEffectAddValue;
    public float comboEffectAddRate;

    public override void EncodeString(string str)
    {
        string[] empData = str.Split('_');

        string temp = empData[0];
        // Each part is checked for '%' on its own, so the two parts may mix flat and percentage
        // forms.
        int index = temp.IndexOf('%');
        if (index != -1)
        {
            temp = temp.Remove(index, 1);
            totalTaxAddRate = float.Parse(temp) * 0.01f;
        }
        else
        {
            totalTaxAddValue = int.Parse(temp);
        }

        // The second part is read from index 1, so input without a '_' throws here.
        temp = empData[1];
        index = temp.IndexOf('%');
        if (index != -1)
        {
            temp = temp.Remove(index, 1);
            comboEffectAddRate = float.Parse(temp) * 0.01f;
        }
        else
        {
            comboEffectAddValue = int.Parse(temp);
        }
    }
}
