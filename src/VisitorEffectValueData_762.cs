/*
 * Raises floor popularity from a visitor event. EncodeString reads the trigger, condition, range
 * and amount from '_' fields. Condition 0 always applies and 1 applies only when the visitor's
 * floor has a theme. Range 0 affects every built floor, and any other value affects only the
 * visitor's floor. The bonus goes into OneDayPop or OneDayPopRate, which grow with each run until
 * InitOneDayValue resets them.
 */
using System;
using System.Collections.Generic;

public class VisitorEffectValueData_762 : VisitorEffectValueData
{
    private int condition;
    private int effRange;
    private int addValue;
    private float rate;

    public override void EncodeString(string str)
    {
        string[] param = str.Split('_');
        base.triggerID = int.Parse(param[0]);
        this.condition = int.Parse(param[1]);
        this.effRange = int.Parse(param[2]);
        string str2 = param[3];
        // An amount with '%' sets a rate, so "15%" gives 0.15; otherwise it becomes a flat
        // addValue, and the other field stays 0.
        int index = str2.IndexOf('%');
        if (index != -1)
        {
            str2 = str2.Remove(index, 1);
            this.rate = float.Parse(str2) * 0.01f;
        }
        else
        {
            this.addValue = int.Parse(str2);
        }
    }

    public override void ExecuteEffect(StoreVisitorEntityData svEtyDA)
    {
        if (this.condition == 0)
        {
            this.AddValue(svEtyDA);
        }
        else if ((this.condition == 1) && BaseSingle<MyStoreManager>.GetInstance().GetStoreFloorEtyData(svEtyDA.floorIndex).HasTheme())
        {
            this.AddValue(svEtyDA);
        }
    }

    private void AddValue(StoreVisitorEntityData svEtyDA)
    {
        if (this.effRange == 0)
        {
            foreach (StoreFloorEntityData data in BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList())
            {
                if (!data.IsBuilding)
                {
                    data.OneDayPop += this.addValue;
                    data.OneDayPopRate += this.rate;
                    // Refreshing at once makes Pop and the audience shares reflect the bonus
                    // immediately.
                    data.RefreshValue();
                }
            }
        }
        else
        {
            StoreFloorEntityData data = BaseSingle<MyStoreManager>.GetInstance().GetStoreFloorEtyData(svEtyDA.floorIndex);
            if (!data.IsBuilding)
            {
                data.OneDayPop += this.addValue;
                data.OneDayPopRate += this.rate;
                data.RefreshValue();
            }
        }
    }
}
