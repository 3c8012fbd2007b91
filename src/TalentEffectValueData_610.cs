/*
 * Parses an NPC ID and passes it to GameManager.OpenNewCaseSupplier when the effect runs.
 */
using UnityEngine;

public class TalentEffectValueData_610 : TalentEffectValueData
{
    public int caseSellerNpcID;
    public override void EncodeString(string str)
    {
        //NPCID
        caseSellerNpcID = int.Parse(str);
    }
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().OpenNewCaseSupplier(caseSellerNpcID);
    }
}
