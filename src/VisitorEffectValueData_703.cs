/*
 * Parses only the trigger ID from the first '_' field and leaves the visitor's data unchanged.
 */
using UnityEngine;

public class VisitorEffectValueData_703 : VisitorEffectValueData
{
    public override void EncodeString(string str)
    {
        //ID
        string[] strs = str.Split('_');
        triggerID = int.Parse(strs[0]);
    }
    public override void ExecuteEffect(StoreVisitorEntityData svEtyDA)
    {
    }
}
