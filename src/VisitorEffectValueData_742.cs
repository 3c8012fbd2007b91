/*
 * Reads only the trigger ID from the first '_' field; executing the effect changes nothing.
 */
using UnityEngine;
//是否是商场触发_ID
public class VisitorEffectValueData_742 : VisitorEffectValueData
{
    public override void EncodeString(string str)
    {
        string[] param = str.Split('_');
        triggerID = int.Parse(param[0]);
    }

    public override void ExecuteEffect(StoreVisitorEntityData svEtyDA)
    {
    }
}
