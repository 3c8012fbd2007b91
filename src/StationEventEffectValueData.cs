/*
 * Base for station event effects, which parse their data and then run against a clerk, reporting a
 * message through a callback. Instances are created by reflection from the class named
 * StationEventEffectValueData_ plus the numeric type.
 */
using System;
using System.Reflection;

public abstract class StationEventEffectValueData : EffectValueData
{
    public abstract void ExecuteEffect(ClerkData clerkDA, Action<string> callback);
    public static EffectValueData GetEffectValueData(StoreEffectType type)
    {
        Assembly mySelfAssembly = Assembly.GetExecutingAssembly();
        return mySelfAssembly.CreateInstance("StationEventEffectValueData_" + (int)type) as EffectValueData;
    }
    public static bool IsEffectValueData(int type)
    {
        // Only types 1000 to 1099 inclusive count as station events.
        if (type >= 1000 && type <= 1099)
        {
            return true;
        }
        return false;
    }
}
