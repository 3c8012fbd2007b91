/*
 * Creates office effect value objects from class names and checks for numbers 1100 through 1199.
 */
using UnityEngine;

public class OfficeEffectValueData
{
    public static EffectValueData GetEffectValueData(StoreEffectType type)
    {
        // For example, 1101 resolves "OfficeEffectValueData_1101"; unmatched names give null.
        return System.Reflection.Assembly.GetExecutingAssembly().CreateInstance("OfficeEffectValueData_" + (int)type) as EffectValueData;
    }

    public static bool IsEffectValueData(int type)
    {
        if (type >= 1100 && type <= 1199)
            return true;

        return false;
    }
} // end OfficeEffectValueData class
