/*
 * Clerk behaviour for building an inside case: it plugs the store's building list and the occupied
 * case's data into the shared build behaviour, and supplies the inside-case rules for reaching the
 * case.
 */
using System.Collections.Generic;

/// <summary>
/// Builds a placed inside case: walks to the case's floor and layer and builds it.
/// </summary>
public class SCBuildingCaseBehavior : SCBuildCaseBehavior<StoreCaseItemUI>
{
    public SCBuildingCaseBehavior()
    {
        type = StoreClerkBehaviorType.buildingCase;
    }

    protected override List<StoreCaseItemUI> BuildingList
    {
        get { return BaseSingle<MyStoreManager>.GetInstance().buildingCaseList; }
    }

    protected override StoreBaseCaseEntityData CaseData
    {
        get { return occupyCase.sicEtyDA; }
    }

    protected override bool OnCaseLayer()
    {
        StoreInsideCaseEntityData caseDA = occupyCase.sicEtyDA;
        // Both layer and floor must match; the same layer index on another floor does not count.
        return clerkEty.layerIndex == caseDA.GetCaseLayer() && clerkEty.floorIndex == caseDA.floorIndex;
    }

    /// <summary>
    /// 移动到设施所在层
    /// </summary>
    protected override void MoveToCaseLayerCallBack()
    {
        StoreInsideCaseEntityData caseDA = occupyCase.sicEtyDA;
        clerkEty.ChangeLayer(caseDA.floorIndex, caseDA.GetCaseLayer());
        // The layer change comes first, then a walk to the case's x position, which ends in
        // MoveToCaseCallBack.
        MoveToPos(clerkEty.GetCasePosX(caseDA.caseIndex), MoveToCaseCallBack);
    }

    protected override bool BuildingCase(float t)
    {
        return occupyCase.BuildingCase(t);
    }
}
