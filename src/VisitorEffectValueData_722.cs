/*
 * Parses the trigger ID and, on execution, either clears the visitor's earnings or doubles them,
 * each with even odds.
 */
using UnityEngine;

public class VisitorEffectValueData_722 : VisitorEffectValueData
{
    public override void EncodeString(string str)
    {
        string[] strs = str.Split('_');
        triggerID = int.Parse(strs[0]);
    }
    public override void ExecuteEffect(StoreVisitorEntityData svEtyDA)
    {
        // A roll of 0 to 49 removes both "money" and "profit". A roll of 50 to 99 doubles "money"
        // only if it exists and leaves "profit" alone.
        if (UnityEngine.Random.Range(0, 100) < 50)
        {
            svEtyDA.RemoveExecuteData("money");
            svEtyDA.RemoveExecuteData("profit");
        }
        else
        {
            int money;
            if(svEtyDA.TryGetExecuteData("money",out money))
            {
                money *= 2;
                svEtyDA.SetExecuteData("money", money);
            }
        }
    }
}
