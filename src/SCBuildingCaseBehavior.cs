using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a placed inside case: walks to the case's floor and layer and advances its build timer
/// by the clerk's building speed each frame until the case is done or is taken away.
/// </summary>
public class SCBuildingCaseBehavior : BaseStoreClerkBehavior
{
    /// <summary>
    /// Cases that already have a builder; a new builder prefers a case not in here.
    /// </summary>
    private static List<StoreCaseItemUI> catchCaseList = new List<StoreCaseItemUI>();

    private StoreCaseItemUI occupyCase;
    private float talkTime;

    public SCBuildingCaseBehavior()
    {
        type = StoreClerkBehaviorType.buildingCase;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        List<StoreCaseItemUI> buildingList = BaseSingle<MyStoreManager>.GetInstance().buildingCaseList;
        if (buildingList.Count > 0)
        {
            // The case stays on the building list until it is done, so more builders can join it
            // when every case already has one.
            occupyCase = buildingList[0];
            foreach (StoreCaseItemUI item in buildingList)
            {
                if (!catchCaseList.Contains(item))
                {
                    occupyCase = item;
                    break;
                }
            }
            catchCaseList.Add(occupyCase);
            StoreInsideCaseEntityData caseDA = occupyCase.sicEtyDA;
            if (clerkEty.layerIndex != caseDA.GetCaseLayer() || clerkEty.floorIndex != caseDA.floorIndex)
            {
                MoveToBackstage(MoveToCaseLayerCallBack);
            }
            else
            {
                MoveToCaseLayerCallBack();
            }
        }
        else
        {
            ClerkFree();
        }
    }

    public override void ExitBehavior()
    {
        if (occupyCase != null)
        {
            catchCaseList.Remove(occupyCase);
            occupyCase = null;
        }
        base.ExitBehavior();
    }

    /// <summary>
    /// 移动到设施所在层
    /// </summary>
    private void MoveToCaseLayerCallBack()
    {
        StoreInsideCaseEntityData caseDA = occupyCase.sicEtyDA;
        clerkEty.ChangeLayer(caseDA.floorIndex, caseDA.GetCaseLayer());
        MoveToPos(clerkEty.GetCasePosX(caseDA.caseIndex), MoveToCaseCallBack);
    }

    private void MoveToCaseCallBack()
    {
        talkTime = 0;
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_build");
        fun = Building;
    }

    /// <summary>
    /// 建造
    /// </summary>
    private void Building()
    {
        MyStoreManager manager = BaseSingle<MyStoreManager>.GetInstance();
        // The case was removed or finished by another builder.
        if (!manager.buildingCaseList.Contains(occupyCase) || !occupyCase.sicEtyDA.HasCase() || !occupyCase.sicEtyDA.IsBuilding)
        {
            manager.buildingCaseList.Remove(occupyCase);
            ClerkFree();
            return;
        }
        float speed = ClerkFormulaUtility.StoreClerkBuildingSpeed(clerkEty.clerkDA);
        if (occupyCase.BuildingCase(Time.deltaTime * speed))
        {
            manager.buildingCaseList.Remove(occupyCase);
            clerkEty.AddExpWithId(4);
            if (!clerkEty.clerkDA.IsTired)
            {
                clerkEty.MinusHp(4);
            }
            ClerkFree();
            return;
        }
        talkTime -= Time.deltaTime;
        if (talkTime <= 0)
        {
            // A building remark at most once every 3 seconds.
            talkTime = 3;
            clerkEty.ShowTalk(4);
        }
    }
}
