/*
 * Reads "trigger_condition_moneyType_amount" and raises the visitor's "money" or "coin" entry when
 * the condition is met.
 */
using UnityEngine;

public class VisitorEffectValueData_721 : VisitorEffectValueData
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
        // With '%' the amount becomes a fraction such as 0.05 for "5%". Otherwise it becomes a
        // flat integer, and the other field stays 0.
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
        if (condition == 0)
        {
            AddValue(svEtyDA);
        }
        else if (condition == 1)
        {
            // Random.Range with int bounds returns 0 to 99, so 50 of 100 outcomes apply the bonus.
            if (UnityEngine.Random.Range(0, 100) < 50)
            {
                AddValue(svEtyDA);
            }
        }
        else if (condition == 2)
        {
            // Condition 2 applies when paymentTime is below 5, and every condition above 2 falls
            // to the floor check below.
            if (svEtyDA.paymentTime < 5)
            {
                AddValue(svEtyDA);
            }
        }
        else
        {
            // That check always reads floor index 0, not the case box's floor, and applies when
            // Pop is below 50.
            StoreFloorEntityData fData = MyStoreManager.GetInstance().GetStoreFloorEtyData(0);
            if (fData.Pop < 50)
            {
                AddValue(svEtyDA);
            }
        }
    }
    private void AddValue(StoreVisitorEntityData svEtyDA)
    {
        if (moneyType == 1)
        {
            int money;
            if (svEtyDA.TryGetExecuteData("money", out money))
            {
                // The scale is cut down to an int before the flat value is added, so 100 with a
                // rate of 0.25 gives 125.
                money = (int)(money * (1 + rate)) + addValue;
                svEtyDA.SetExecuteData("money", money);
            }
            else
            {
                // When "money" is absent the entry is set to addValue alone, so a pure rate stores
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
