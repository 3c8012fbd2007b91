/*
 * Does nothing except report an empty message to the callback.
 */
using UnityEngine;

public class StationEventEffectValueData_1008 : StationEventEffectValueData
{
    public override void ExecuteEffect(ClerkData clerkDA, System.Action<string> callback)
    {
        callback.Invoke("");
    }
}
