using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a placed case of one kind (T: the case's item on screen): walks to the case and advances
/// its build timer by the clerk's building speed each frame until the case is done or is taken away.
/// </summary>
public abstract class SCBuildCaseBehavior<T> : BaseStoreClerkBehavior where T : BaseUI
{
    /// <summary>
    /// Cases that already have a builder; a new builder prefers a case not in here.
    /// </summary>
    private static List<T> catchCaseList = new List<T>();

    protected T occupyCase;
    private float talkTime;

    /// <summary>The placed cases of this kind still being built.</summary>
    protected abstract List<T> BuildingList { get; }

    protected abstract StoreBaseCaseEntityData CaseData { get; }

    /// <summary>Whether the clerk already stands on the case's layer.</summary>
    protected abstract bool OnCaseLayer();

    /// <summary>Moves to the case's layer, then to the case (MoveToCaseCallBack).</summary>
    protected abstract void MoveToCaseLayerCallBack();

    protected abstract bool BuildingCase(float t);

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        List<T> buildingList = BuildingList;
        if (buildingList.Count > 0)
        {
            // The case stays on the building list until it is done, so more builders can join it
            // when every case already has one.
            occupyCase = buildingList[0];
            foreach (T item in buildingList)
            {
                if (!catchCaseList.Contains(item))
                {
                    occupyCase = item;
                    break;
                }
            }
            catchCaseList.Add(occupyCase);
            if (!OnCaseLayer())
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

    protected void MoveToCaseCallBack()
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
        // The case was removed or finished by another builder.
        if (!BuildingList.Contains(occupyCase) || !CaseData.HasCase() || !CaseData.IsBuilding)
        {
            BuildingList.Remove(occupyCase);
            ClerkFree();
            return;
        }
        float speed = ClerkFormulaUtility.StoreClerkBuildingSpeed(clerkEty.clerkDA);
        if (BuildingCase(Time.deltaTime * speed))
        {
            BuildingList.Remove(occupyCase);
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
