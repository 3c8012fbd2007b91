/*
 * Reads "trigger_heat" and adds the heat value to the current case box's OneDayHeat, then calls
 * RefershValue on it.
 */
using UnityEngine;

public class VisitorEffectValueData_705 : VisitorEffectValueData
{
    private int propHeatAddValue;
    public override void EncodeString(string str)
    {
        string[] strs = str.Split('_');
        triggerID = int.Parse(strs[0]);
        propHeatAddValue = int.Parse(strs[1]);
    }
    public override void ExecuteEffect(StoreVisitorEntityData svEtyDA)
    {
        StoreCaseBoxEntityData scbEtyDA;
        svEtyDA.TryGetExecuteData("scbEtyDA", out scbEtyDA);
        // Heat is raised before RefershValue is called, so the refresh sees the new total.
        scbEtyDA.OneDayHeat += propHeatAddValue;
        scbEtyDA.RefershValue();
    }
}
