/*
 * Keeps the raw string as an event name, sends it through EventManager, and reports an empty
 * message.
 */
using UnityEngine;

public class StationEventEffectValueData_1016 : StationEventEffectValueData
{
    public string eventSign;
    public override void EncodeString(string str)
    {
        eventSign = str;
    }
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        BaseSingle<EventManager>.GetInstance().Send(eventSign);
        callback.Invoke("");
    }
}
