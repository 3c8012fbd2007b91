using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a placed front case: walks along the counter layer to the case and advances its build
/// timer by the clerk's building speed each frame until the case is done or is taken away.
/// </summary>
public class SCBuildingFrontCaseBehavior : BaseStoreClerkBehavior
{
    /// <summary>
    /// Cases that already have a builder; a new builder prefers a case not in here.
    /// </summary>
    private static List<StoreFrontCaseItemUI> catchCaseList = new List<StoreFrontCaseItemUI>();

    private StoreFrontCaseItemUI occupyCase;
    private float talkTime;

    public SCBuildingFrontCaseBehavior()
    {
        type = StoreClerkBehaviorType.buildingFrontCase;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        List<StoreFrontCaseItemUI> buildingList = BaseSingle<MyStoreManager>.GetInstance().buildingFrontCaseList;
        if (buildingList.Count > 0)
        {
            // The case stays on the building list until it is done, so more builders can join it
            // when every case already has one.
            occupyCase = buildingList[0];
            foreach (StoreFrontCaseItemUI item in buildingList)
            {
                if (!catchCaseList.Contains(item))
                {
                    occupyCase = item;
                    break;
                }
            }
            catchCaseList.Add(occupyCase);
            if (clerkEty.layerIndex != 0)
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
    /// 移动到门面设施所在的前台层
    /// </summary>
    private void MoveToCaseLayerCallBack()
    {
        clerkEty.ChangeLayer(-1, 0);
        MoveToPos(occupyCase.transfrom.anchoredPosition.x, MoveToCaseCallBack);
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
        if (!manager.buildingFrontCaseList.Contains(occupyCase) || !occupyCase.sfcEtyDA.HasCase() || !occupyCase.sfcEtyDA.IsBuilding)
        {
            manager.buildingFrontCaseList.Remove(occupyCase);
            ClerkFree();
            return;
        }
        float speed = ClerkFormulaUtility.StoreClerkBuildingSpeed(clerkEty.clerkDA);
        if (occupyCase.BuildingCase(Time.deltaTime * speed))
        {
            manager.buildingFrontCaseList.Remove(occupyCase);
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
