/*
 * Reads "trigger_condition_moneyType_amount" and, when the condition holds, raises the visitor's
 * "money" or "coin" entry.
 */
using UnityEngine;

public class VisitorEffectValueData_702:VisitorEffectValueData
{
    public int condition;
    public int moneyType;
    public int addValue;
    public float rate;
    public override void EncodeString(string str)
    {
        string[] strs = str.Split('_');
        triggerID = int.Parse(strs[0]);
        condition = int.Parse(strs[1]);
        moneyType = int.Parse(strs[2]);
        // The fourth field becomes a rate when it holds '%', such as "10%" giving 0.1. Otherwise
        // it becomes a flat addValue, and the other field stays 0.
        str = strs[3];
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
            rate = float.Parse(str) * 0.01f;
        }
        else
        {
            addValue = int.Parse(str);
        }
    }
    public override void ExecuteEffect(StoreVisitorEntityData svEtyDA)
    {
        // Condition 0 always applies. Condition 5 checks the game time within the day. Condition 6
        // needs PropsComboLV above 0. Any other condition is compared with the box's
        // TopAudienceType.
        if (condition == 0)
        {
            AddValue(svEtyDA);
        }
        else if (condition == 5)
        {
            int time = GameManager.GetInstance().GameTime % ConfigManager.SECONDS_OF_ONE_DAY;
            // Both ends of the 64800 to 86400 window are inclusive, measured in seconds after
            // taking GameTime modulo SECONDS_OF_ONE_DAY.
            if (time >= 64800 && time <= 86400)
            {
                AddValue(svEtyDA);
            }
        }
        else
        {
            StoreCaseBoxEntityData scbEtyDA;
            svEtyDA.TryGetExecuteData("scbEtyDA",out scbEtyDA);
            if (condition == 6)
            {
                if (scbEtyDA.PropsComboLV > 0)
                {
                    AddValue(svEtyDA);
                }
            }
            else if (scbEtyDA.TopAudienceType == condition)
            {
                AddValue(svEtyDA);
            }
        }
    }
    private void AddValue(StoreVisitorEntityData svEtyDA)
    {
        // MoneyType 1 selects "money", and every other value selects "coin".
        if (moneyType == 1)
        {
            int money;
            if (svEtyDA.TryGetExecuteData("money", out money))
            {
                // The existing amount is scaled by (1 + rate) and cut down to an int before
                // addValue is added, so 200 with a rate of 0.5 gives 300.
                money = (int)(money * (1 + rate)) + addValue;
                svEtyDA.SetExecuteData("money", money);
            }
            else
            {
                // With no existing entry only addValue is stored, so a percent-only effect writes
                // 0.
                svEtyDA.SetExecuteData("money", addValue);
            }
        }
        else
        {
            int coin;
            if (svEtyDA.TryGetExecuteData("coin", out coin))
            {
                coin = (int)(coin * (1 + rate)) + addValue;
                svEtyDA.SetExecuteData("coin", coin);
            }
            else
            {
                svEtyDA.SetExecuteData("coin", addValue);
            }
        }
    }
}
