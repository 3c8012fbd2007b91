/*
 * Changes the travel budget by a percentage of the current money or by a flat amount, then reports
 * the change with gain text 28_40 or loss text 28_41.
 */
using UnityEngine;

public class StationEventEffectValueData_1002 : StationEventEffectValueData
{
    public int budgetAddValue;
    public float budgetAddRate;
    public override void EncodeString(string str)
    {
        int charIndex = str.IndexOf('%');
        if (charIndex != -1)
        {
            str = str.Replace("%", "");
            // Because int.Parse is used, the percentage must be a whole number: "12%" gives 0.12.
            budgetAddRate = int.Parse(str) * 0.01f;
        }
        else
        {
            budgetAddValue = int.Parse(str);
        }
    }
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        TeamtravelData travelDA = BaseSingle<GameManager>.GetInstance().GameStation.travelDA;
        int money = travelDA.Money;
        // Parsing sets only one of the two fields. With Money 1000 and a rate of 0.12 the change
        // is 120, and the cast truncates toward zero, so -100.5 becomes -100.
        int addValue = (int)(money * budgetAddRate) + budgetAddValue;
        money += addValue;
        travelDA.Money = money;
        string textDes;
        if (addValue > 0)
        {
            textDes = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_40"];
            textDes = textDes.Replace("[value]", addValue.ToString());
            callback.Invoke(textDes);
        }
        else
        {
            textDes = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_41"];
            textDes = textDes.Replace("[value]", Mathf.Abs(addValue).ToString());
            callback.Invoke(textDes);
        }
    }
}
