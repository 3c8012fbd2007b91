/*
 * Parses a whole-number change after stripping every % sign, passes it to Add考察团成员体力变化 on the
 * travel data, and chooses key 28_38 or 28_39 by its sign.
 */
using UnityEngine;

public class StationEventEffectValueData_1001 : StationEventEffectValueData
{
    public int hpAddRate;
    public override void EncodeString(string str)
    {
        str = str.Replace("%", "");
        hpAddRate = int.Parse(str);
    }
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        BaseSingle<GameManager>.GetInstance().GameStation.travelDA.Add考察团成员体力变化(hpAddRate);
        // Zero takes the 28_39 branch.
        if (hpAddRate > 0)
        {
            callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_38"]);
        }
        else
        {
            callback.Invoke(BaseSingle<ConfigManager>.GetInstance().gameTextDic["28_39"]);
        }
    }
}
