using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tired clerk rests: goes into a clerk lounge with a free place, stays for the lounge's visit
/// time (leaving restores stamina), then is free again. Without a lounge the clerk waits
/// backstage and looks for one every few seconds.
/// </summary>
public class SCRestBehavior : BaseStoreClerkBehavior
{
    private SCClerkLoungeFunctionData occupyLounge;
    private StoreInsideCaseEntityData loungeCaseDA;
    private bool isInCase;
    private float time;

    public SCRestBehavior()
    {
        type = StoreClerkBehaviorType.rest;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        FindLounge();
    }

    public override void ExitBehavior()
    {
        if (occupyLounge != null && isInCase)
        {
            occupyLounge.ExitCase(clerkEty);
        }
        if (isInCase)
        {
            clerkEty.assets.ShowUI();
        }
        isInCase = false;
        occupyLounge = null;
        loungeCaseDA = null;
        base.ExitBehavior();
    }

    /// <summary>
    /// 休息区被拆除时踢出
    /// </summary>
    public void KickOutCase()
    {
        // Called while the lounge walks its own clerk list, so the lounge is only forgotten here,
        // not exited.
        occupyLounge = null;
        loungeCaseDA = null;
        if (isInCase)
        {
            isInCase = false;
            clerkEty.assets.ShowUI();
        }
        ClerkFree();
    }

    private void FindLounge()
    {
        foreach (SCClerkLoungeFunctionData lounge in BaseSingle<MyStoreManager>.GetInstance().clerkLoungeList)
        {
            if (lounge.HasPosition())
            {
                StoreInsideCaseEntityData caseDA = FindCaseData(lounge);
                if (caseDA != null && caseDA.IsActivity)
                {
                    occupyLounge = lounge;
                    loungeCaseDA = caseDA;
                    if (clerkEty.layerIndex != caseDA.GetCaseLayer() || clerkEty.floorIndex != caseDA.floorIndex)
                    {
                        MoveToBackstage(MoveToCaseLayerCallBack);
                    }
                    else
                    {
                        MoveToCaseLayerCallBack();
                    }
                    return;
                }
            }
        }
        // No lounge: rest backstage and look again later.
        time = 3;
        MoveToBackstage(WaitForLounge);
    }

    private void WaitForLounge()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            time = 3;
            if (!clerkEty.clerkDA.IsTired)
            {
                ClerkFree();
                return;
            }
            foreach (SCClerkLoungeFunctionData lounge in BaseSingle<MyStoreManager>.GetInstance().clerkLoungeList)
            {
                if (lounge.HasPosition())
                {
                    FindLounge();
                    return;
                }
            }
        }
    }

    private void MoveToCaseLayerCallBack()
    {
        clerkEty.ChangeLayer(loungeCaseDA.floorIndex, loungeCaseDA.GetCaseLayer());
        MoveToPos(clerkEty.GetCasePosX(loungeCaseDA.caseIndex), MoveToCaseCallBack);
    }

    private void MoveToCaseCallBack()
    {
        fun = null;
        // The lounge may have been removed or filled on the way.
        if (occupyLounge != null && loungeCaseDA.IsActivity && loungeCaseDA.function == occupyLounge && occupyLounge.EnterCase(clerkEty))
        {
            isInCase = true;
            clerkEty.assets.HideUI();
            time = occupyLounge.GetVisitTime();
            fun = Resting;
        }
        else
        {
            occupyLounge = null;
            loungeCaseDA = null;
            FindLounge();
        }
    }

    private void Resting()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            // ExitCase gives the stamina back and refreshes the clerk's look.
            occupyLounge.ExitCase(clerkEty);
            isInCase = false;
            clerkEty.assets.ShowUI();
            occupyLounge = null;
            loungeCaseDA = null;
            ClerkFree();
        }
    }

    /// <summary>
    /// 查找功能数据所在的设施
    /// </summary>
    private static StoreInsideCaseEntityData FindCaseData(BaseStoreCaseFunctionData function)
    {
        foreach (StoreFloorEntityData floorDA in BaseSingle<GameManager>.GetInstance().GetStoreFloorEtyList())
        {
            foreach (StoreInsideCaseEntityData caseDA in floorDA.caseEtyList)
            {
                if (caseDA.function == function)
                {
                    return caseDA;
                }
            }
        }
        return null;
    }
}
