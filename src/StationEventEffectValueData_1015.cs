/*
 * Keeps the raw effect string as sign, adds it to the travel data with AddDataPrefs, and reports
 * an empty message.
 */
using UnityEngine;

public class StationEventEffectValueData_1015 : StationEventEffectValueData
{
    public string sign;
    public override void EncodeString(string str)
    {
        sign = str;
    }
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        BaseSingle<GameManager>.GetInstance().GameStation.travelDA.AddDataPrefs(sign);
        callback.Invoke("");
    }
}
