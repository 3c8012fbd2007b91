/*
 * Parses a whole-number mood change after stripping every % sign, passes it to Add考察团成员心情变化 on the
 * travel data, and reports key 28_42 when the change is positive, otherwise key 28_43.
 */
using UnityEngine;

public class StationEventEffectValueData_1003 : StationEventEffectValueData
{
    public int moodAddValue;
    public override void EncodeString(string str)
    {
        str = str.Replace("%", "");
        moodAddValue = int.Parse(str);
    }
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        BaseSingle<GameManager>.GetInstance().GameStation.travelDA.Add考察团成员心情变化(moodAddValue);
        if (moodAddValue > 0)
        {
            callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_42"]);
        }
        else
        {
            callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_43"]);
        }
    }
}
