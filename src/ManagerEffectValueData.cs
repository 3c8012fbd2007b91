/*
 * Base for manager effect values: it holds officeType, which every subclass parses from the first
 * field of its string, and it creates subclasses by name for numbers 900 to 999.
 */
using UnityEngine;

public class ManagerEffectValueData : EffectValueData
{
    public ClerkJobType officeType;

    public static EffectValueData GetEffectValueData(StoreEffectType type)
    {
        return System.Reflection.Assembly.GetExecutingAssembly().CreateInstance("ManagerEffectValueData_" + (int)type) as EffectValueData;
    }

    public static bool IsEffectValueData(int type)
    {
        if (type >= 900 && 
            type <= 999)
            return true;

        return false;
    }
} // end ManagerEffectValueData class
