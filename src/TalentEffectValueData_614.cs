/*
 * Parses a sell-price bonus for props as a flat integer or a percentage and adds it to
 * StoreTalent.
 */
using UnityEngine;

public class TalentEffectValueData_614 : TalentEffectValueData
{
    public int sellPropPriceAddValue;
    public float sellPropPriceAddRate;
    public override void EncodeString(string str)
    {
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            // "20%" becomes 0.2, and the flat value stays 0.
            sellPropPriceAddRate = float.Parse(str) * 0.01f;
        }
        else
        {
            sellPropPriceAddValue = int.Parse(str);
        }
    }
    public override void ExecuteEffect()
    {
        GameManager er = GameManager.GetInstance();
        StoreTalentData data = er.StoreTalent;
        data.sellPropPriceAddValue += sellPropPriceAddValue;
        data.sellPropPriceAddRate += sellPropPriceAddRate;
        // Prop values already on sale are refreshed only after both totals are updated, so the
        // refresh reads the new bonus.
        MyStoreManager.GetInstance().RefreshAllPOnSalePropsValue();
    }
}
