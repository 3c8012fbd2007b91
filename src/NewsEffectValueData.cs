/*
 * Creates news effect value objects by class name and tests whether an effect number falls in 3100
 * to 3199.
 */
using UnityEngine;

public class NewsEffectValueData
{
    public static EffectValueData GetEffectValueData(StoreEffectType type)
    {
        // For example, 3103 resolves "NewsEffectValueData_3103"; unmatched names return null.
        return System.Reflection.Assembly.GetExecutingAssembly().CreateInstance("NewsEffectValueData_" + (int)type) as EffectValueData;
    }

    public static bool IsEffectValueData(int type)
    {
        if (type >= 3100 && type <= 3199)
            return true;

        return false;
    }
} // end NewsEffectValueData class
