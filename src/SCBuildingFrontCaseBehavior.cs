using System.Collections.Generic;

/// <summary>
/// Builds a placed front case: walks along the counter layer to the case and builds it.
/// </summary>
public class SCBuildingFrontCaseBehavior : SCBuildCaseBehavior<StoreFrontCaseItemUI>
{
    public SCBuildingFrontCaseBehavior()
    {
        type = StoreClerkBehaviorType.buildingFrontCase;
    }

    protected override List<StoreFrontCaseItemUI> BuildingList
    {
        get { return BaseSingle<MyStoreManager>.GetInstance().buildingFrontCaseList; }
    }

    protected override StoreBaseCaseEntityData CaseData
    {
        get { return occupyCase.sfcEtyDA; }
    }

    protected override bool OnCaseLayer()
    {
        return clerkEty.layerIndex == 0;
    }

    /// <summary>
    /// 移动到门面设施所在的前台层
    /// </summary>
    protected override void MoveToCaseLayerCallBack()
    {
        clerkEty.ChangeLayer(-1, 0);
        MoveToPos(occupyCase.transfrom.anchoredPosition.x, MoveToCaseCallBack);
    }

    protected override bool BuildingCase(float t)
    {
        return occupyCase.BuildingCase(t);
    }
}
