/*
 * Moves a visitor who enters this facility to the same layer of the next floor, wrapping from the
 * top floor back to the first. It then rebuilds the visitor's shopping targets and visit plan
 * before the base entry logic runs. The manager references are fetched in SetCaseData, so that
 * must run before EnterCase, and the visit time is zero.
 */
using UnityEngine;

/// <summary>
/// 把进入的顾客送到下一层楼的设施（最高层则回到第一层）
/// </summary>
public class SCArbitraryGateFunctionData : SCBaseVisitCaseFunctionData
{
    MyStoreManager storeMgr;
    GameManager gameMgr;
    public SCArbitraryGateFunctionData() : base(StoreCaseFunctionType.arbitraryGate) { }

    public override void SetCaseData(StoreInsideCaseEntityData caseDA)
    {
        base.SetCaseData(caseDA);
        storeMgr = BaseSingle<MyStoreManager>.GetInstance();
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    public override bool EnterCase(StoreVisitorEntity ety)
    {
        int floorCount = gameMgr.GetStoreFloorEtyList().Count;
        // With a single floor the visitor stays where it is and only the base entry runs.
        if (floorCount > 1)
        {
            StoreVisitorEntityData svEtyDA = ety.svEtyDA;
            int nextFloor = svEtyDA.floorIndex;
            nextFloor++;
            // Example with three floors: index 2 becomes 3, which is not below 3, so the visitor
            // goes to floor 0.
            if (nextFloor >= floorCount)
            {
                nextFloor = 0;
            }
            ety.ChangeLayer(nextFloor, svEtyDA.layerIndex);
            svEtyDA.targetList = storeMgr.CheckStoreCrowdBuyProps(svEtyDA);
            svEtyDA.visitCaseDic = storeMgr.CheckStoreCrowdVisitCase(svEtyDA);
            ety.SetCurrPosition(new Vector2(-440, 0));
        }
        return base.EnterCase(ety);
    }

    public override float GetVisitTime()
    {
        return 0;
    }

    public override void CleanUp()
    {
        storeMgr = null;
        gameMgr = null;
        base.CleanUp();
    }
}
