/*
 * Creates finance effect value objects by class name and checks whether an effect number belongs
 * to the finance range.
 */
using UnityEngine;

public class FinanceEffectValueData
{
    public static EffectValueData GetEffectValueData(StoreEffectType type)
    {
        // The name is built from the number, e.g. 501 gives "FinanceEffectValueData_501"; if no
        // such class exists, or it is not an EffectValueData, the result is null.
        return System.Reflection.Assembly.GetExecutingAssembly().CreateInstance("FinanceEffectValueData_" + (int)type) as EffectValueData;
    }

    /// <summary>
    /// True for 500 through 599 inclusive.
    /// </summary>
    public static bool IsEffectValueData(int type)
    {
        if (type >= 500 && 
            type <= 599)
            return true;

        return false;
    }
} // end FinanceEffectValueData class
