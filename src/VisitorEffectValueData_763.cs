/*
 * Spawns a new visitor of the configured NPC ID on floor 0 with that NPC's base purchase,
 * announced through a CREATE_NEW_VISITOR event. The triggering visitor is not used, and an unknown
 * ID does nothing.
 */
using System;

public class VisitorEffectValueData_763 : VisitorEffectValueData
{
    private int npcID;
    public override void EncodeString(string str)
    {
        string[] param = str.Split('_');
        base.triggerID = int.Parse(param[0]);
        this.npcID = int.Parse(param[1]);
    }

    public override void ExecuteEffect(StoreVisitorEntityData svEtyDA)
    {
        StoreVisitorInfoData data;
        if (BaseSingle<GameManager>.GetInstance().TryGetStoreVisitorInfoData(this.npcID, out data))
        {
            StoreVisitorEntityData etyData = new StoreVisitorEntityData();
            etyData.sviDA = data;
            etyData.floorIndex = 0;
            etyData.purchase = data.Purchase;
            EventData dataEvent = new EventData("CREATE_NEW_VISITOR");
            dataEvent.SetParameter("svEtyDA", etyData);
            dataEvent.Send();
            dataEvent.CleanUp();
        }
    }
}
