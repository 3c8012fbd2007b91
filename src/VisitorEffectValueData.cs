/*
 * Base for visitor effects numbered 700 to 799, whose ExecuteEffect works on one visitor's data.
 */
using UnityEngine;
using System.Reflection;

public abstract class VisitorEffectValueData : EffectValueData
{
    /// <summary>
    /// Subclasses fill this from the first '_'-separated field of their string.
    /// </summary>
    public int triggerID;
    public abstract void ExecuteEffect(StoreVisitorEntityData svEtyDA);
    public static EffectValueData GetEffectValueData(StoreEffectType type)
    {
        // The class is found by name, so type 701 creates VisitorEffectValueData_701. The result
        // is null when no class has that name.
        return Assembly.GetExecutingAssembly().CreateInstance("VisitorEffectValueData_" + (int)type) as EffectValueData;
    }
    public static bool IsEffectValueData(int type)
    {
        // Both bounds are inclusive, so 700 and 799 count and 800 does not.
        if (type >= 700 && type <= 799)
        {
            return true;
        }
        return false;
    }
}
