/*
 * Adds a random amount to the travel budget, then reports it with key 28_40 for a gain or key
 * 28_41 for a loss, putting the amount into [value].
 */
using UnityEngine;

public class StationEventEffectValueData_1010 : StationEventEffectValueData
{
    public int minValue;
    public int maxValue;
    public override void EncodeString(string str)
    {
        string[] dataArrays = str.Split('^');
        minValue = int.Parse(dataArrays[0]);
        maxValue = int.Parse(dataArrays[1]);
    }
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        TeamtravelData travelDA = BaseSingle<GameManager>.GetInstance().GameStation.travelDA;
        int money = travelDA.Money;
        // The integer Random.Range excludes maxValue, so "-50^-10" gives -50 to -11.
        int addValue = Random.Range(minValue, maxValue);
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
            // Zero is reported as a loss of 0, and negative amounts are shown as their absolute
            // value.
            textDes = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_41"];
            textDes = textDes.Replace("[value]", Mathf.Abs(addValue).ToString());
            callback.Invoke(textDes);
        }
    }
}
