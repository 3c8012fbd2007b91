/*
 * Reads "trigger_condition_amount" and, when the condition holds, adds the amount to the visitor's
 * "buyCount".
 */
using UnityEngine;

public class VisitorEffectValueData_704 : VisitorEffectValueData
{
    public int condition;
    public int addValue;
    public override void EncodeString(string str)
    {
        string[] strs = str.Split('_');
        triggerID = int.Parse(strs[0]);
        condition = int.Parse(strs[1]);
        addValue = int.Parse(strs[2]);
    }
    public override void ExecuteEffect(StoreVisitorEntityData svEtyDA)
    {
        // Condition 0 always applies, and condition 5 uses the same inclusive 64800 to 86400
        // time-of-day window as the money effects.
        if (condition == 0)
        {
            AddValue(svEtyDA);
        }
        else if (condition == 5)
        {
            int time = GameManager.GetInstance().GameTime % ConfigManager.SECONDS_OF_ONE_DAY;
            if (time >= 64800 && time <= 86400)
            {
                AddValue(svEtyDA);
            }
        }
        else
        {
            StoreCaseBoxEntityData scbEtyDA;
            svEtyDA.TryGetExecuteData("scbEtyDA", out scbEtyDA);
            // Conditions 6 and 9 test the case box's Heat (above 80, below 30). Conditions 7 and 8
            // test its floor's Pop (below 50, above 100).
            if (condition == 6)
            {
                if (scbEtyDA.Heat > 80)
                {
                    AddValue(svEtyDA);
                }
            }
            else if (condition == 9)
            {
                if (scbEtyDA.Heat < 30)
                {
                    AddValue(svEtyDA);
                }
            }
            else
            {
                // The floor is looked up only for conditions other than 0, 5, 6 and 9, using the
                // case box's floorIndex.
                StoreFloorEntityData sfEtyDA = MyStoreManager.GetInstance().GetStoreFloorEtyData(scbEtyDA.floorIndex);
                if (condition == 7)
                {
                    if (sfEtyDA.Pop < 50)
                    {
                        AddValue(svEtyDA);
                    }
                }
                else if (condition == 8)
                {
                    if (sfEtyDA.Pop > 100)
                    {
                        AddValue(svEtyDA);
                    }
                }
                else
                {
                    // Any remaining condition is used as a key into the floor's AudProDic, and the
                    // bonus applies when that entry is above 0.5.
                    if (sfEtyDA.AudProDic[condition] > 0.5f)
                    {
                        AddValue(svEtyDA);
                    }
                }
            }
        }
    }
    private void AddValue(StoreVisitorEntityData svEtyDA)
    {
        int buyCount;
        svEtyDA.TryGetExecuteData("buyCount", out buyCount);
        // The amount is added to the stored count and written back, so an addValue of 2 turns 3
        // into 5.
        buyCount += addValue;
        svEtyDA.SetExecuteData("buyCount", buyCount);
    }
}
