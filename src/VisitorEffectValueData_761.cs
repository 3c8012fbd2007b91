/*
 * Narrows a visitor's target boxes by the behavior code in the second '_' field. Code 0 empties
 * the list, 5 drops stocked boxes with Heat below 80, and any other value drops stocked boxes
 * whose top audience type differs from that code. Boxes without products always stay.
 */
using UnityEngine;
using System.Collections.Generic;
//强制在商场购物
public class VisitorEffectValueData_761 : VisitorEffectValueData
{
    private int behavior;
    public override void EncodeString(string str)
    {
        string[] param = str.Split('_');
        triggerID = int.Parse(param[0]);
        behavior = int.Parse(param[1]);
    }

    public override void ExecuteEffect(StoreVisitorEntityData svEtyDA)
    {
        if (behavior == 0)
        {
            svEtyDA.targetList.Clear();
        }
        else
        {
            // The loop iterates over a copy because removing from targetList while enumerating it
            // would throw.
            List<StoreCaseBoxEntityData> setTargetList = new List<StoreCaseBoxEntityData>(svEtyDA.targetList);
            //type=5为热销
            if (behavior == 5)
            {
                foreach (var box in setTargetList)
                {
                    if (box.HasProps() && box.Heat < 80)
                    {
                        svEtyDA.targetList.Remove(box);
                    }
                }
            }
            else
            {
                foreach (var box in setTargetList)
                {
                    if (box.HasProps() && box.TopAudienceType != behavior)
                    {
                        svEtyDA.targetList.Remove(box);
                    }
                }
            }
        }
    }
}
