/*
 * Adds a random number of coins to the travel data, then reports the change with a gain text or a
 * loss text, putting the amount into the [value] placeholder.
 */
using UnityEngine;

public class StationEventEffectValueData_1000 : StationEventEffectValueData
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
        int coin = travelDA.Coin;
        // Unity's integer Random.Range excludes its maximum, so "5^10" gives 5 to 9, and a
        // negative range takes coins away.
        int addValue = Random.Range(minValue, maxValue);
        coin += addValue;
        travelDA.Coin = coin;
        string textDes;
        // Zero falls into the loss branch and is reported with key 28_37 as 0; negative amounts
        // are shown as their absolute value.
        if (addValue > 0)
        {
            textDes = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_36"];
            textDes = textDes.Replace("[value]", addValue.ToString());
            callback.Invoke(textDes);
        }
        else
        {
            textDes = BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_37"];
            textDes = textDes.Replace("[value]", Mathf.Abs(addValue).ToString());
            callback.Invoke(textDes);
        }

    }
}
