using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads "trigger_caseIDs_moneyType_amount" and raises the visitor's "money" or "coin" when the
/// current case matches the listed IDs.
/// </summary>
public class VisitorEffectValueData_741 : VisitorEffectValueData
{
    private int chance;
    private List<int> caseList;
    private int moneyType;
    private int addValue;
    private float rate;
    public override void EncodeString(string str)
    {
        string[] strs = str.Split('_');
        triggerID = int.Parse(strs[0]);
        moneyType = int.Parse(strs[2]);
        // The fourth field becomes a rate when it holds '%' ("10%" gives 0.1). Otherwise it
        // becomes a flat addValue, and the unused one stays 0.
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
        caseList = new List<int>();
        // The second field lists case IDs separated by '^', such as "3^7". An ID of 0 stands for
        // any case.
        strs = strs[1].Split('^');
        foreach (string s in strs)
        {
            caseList.Add(int.Parse(s));
        }
    }
    public override void ExecuteEffect(StoreVisitorEntityData svEtyDA)
    {
        StoreCaseInfoData sciDA;
        svEtyDA.TryGetExecuteData("sciDA",out sciDA);
        // The case comes from the "sciDA" entry. With the list [3, 7], only cases whose id is 3 or
        // 7 get the bonus.
        if (caseList.Contains(0) || caseList.Contains(sciDA.id))
        {
            AddValue(svEtyDA);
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
                // The stored amount is multiplied by (1 + rate), cut down to an int, then addValue
                // is added. For example, 40 with a rate of 0.5 gives 60.
                money = (int)(money * (1 + rate)) + addValue;
                svEtyDA.SetExecuteData("money", money);
            }
            else
            {
                // When no amount is stored yet, only addValue is written, which is 0 for a
                // percent-only effect.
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
