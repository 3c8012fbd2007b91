/*
 * Adds the configured amount to the visitor's purchase; a negative amount, as in "id_-20", lowers
 * it.
 */
using System;

public class VisitorEffectValueData_764 : VisitorEffectValueData
{
    private int purchase;
    public override void EncodeString(string str)
    {
        string[] param = str.Split('_');
        base.triggerID = int.Parse(param[0]);
        this.purchase = int.Parse(param[1]);
    }

    public override void ExecuteEffect(StoreVisitorEntityData svEtyDA)
    {
        svEtyDA.purchase += this.purchase;
    }
}
