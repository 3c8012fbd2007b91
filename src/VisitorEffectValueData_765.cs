/*
 * Extends the maximum visit time by the count in the second '_' field, changing the visitor's info
 * data sviDA rather than the entity itself.
 */
using System;

public class VisitorEffectValueData_765 : VisitorEffectValueData
{
    private int count;
    public override void EncodeString(string str)
    {
        string[] param = str.Split('_');
        base.triggerID = int.Parse(param[0]);
        this.count = int.Parse(param[1]);
    }

    public override void ExecuteEffect(StoreVisitorEntityData svEtyDA)
    {
        svEtyDA.sviDA.VisitTimeMax += this.count;
    }
}
