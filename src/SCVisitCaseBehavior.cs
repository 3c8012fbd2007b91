using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A clerk goes into a clerk-visit case (smoking area, clerk lounge) with a free place, stays
/// for its visit time and leaves. Subclasses pick the cases and what happens when there is none,
/// when it is lost on the way and when the visit is over.
/// </summary>
public abstract class SCVisitCaseBehavior : BaseStoreClerkBehavior
{
    private SCClerkVisitCaseFunctionData occupyCase;
    private StoreInsideCaseEntityData occupyCaseDA;
    private bool isInCase;
    protected float time;

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        FindCase();
    }

    public override void ExitBehavior()
    {
        if (occupyCase != null && isInCase)
        {
            occupyCase.ExitCase(clerkEty);
        }
        if (isInCase)
        {
            clerkEty.assets.ShowUI();
        }
        isInCase = false;
        occupyCase = null;
        occupyCaseDA = null;
        base.ExitBehavior();
    }

    /// <summary>
    /// 设施被拆除时踢出
    /// </summary>
    public void KickOutCase()
    {
        // Called while the case walks its own clerk list, so the case is only forgotten here,
        // not exited.
        occupyCase = null;
        occupyCaseDA = null;
        if (isInCase)
        {
            isInCase = false;
            clerkEty.assets.ShowUI();
        }
        VisitOver();
    }

    /// <summary>
    /// The cases of this kind that have a free place, in list order.
    /// </summary>
    protected abstract IEnumerable<SCClerkVisitCaseFunctionData> FreeCases();

    /// <summary>
    /// No usable case was found.
    /// </summary>
    protected abstract void NoCase();

    /// <summary>
    /// The case was removed or filled on the way.
    /// </summary>
    protected abstract void CaseLost();

    /// <summary>
    /// The visit is over or the clerk was kicked out.
    /// </summary>
    protected abstract void VisitOver();

    protected void FindCase()
    {
        foreach (SCClerkVisitCaseFunctionData function in FreeCases())
        {
            StoreInsideCaseEntityData caseDA = FindCaseData(function);
            if (caseDA != null && caseDA.IsActivity)
            {
                occupyCase = function;
                occupyCaseDA = caseDA;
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
        NoCase();
    }

    private void MoveToCaseLayerCallBack()
    {
        clerkEty.ChangeLayer(occupyCaseDA.floorIndex, occupyCaseDA.GetCaseLayer());
        MoveToPos(clerkEty.GetCasePosX(occupyCaseDA.caseIndex), MoveToCaseCallBack);
    }

    private void MoveToCaseCallBack()
    {
        fun = null;
        // The case may have been removed or filled on the way.
        if (occupyCase != null && occupyCaseDA.IsActivity && occupyCaseDA.function == occupyCase && occupyCase.EnterCase(clerkEty))
        {
            isInCase = true;
            clerkEty.assets.HideUI();
            time = occupyCase.GetVisitTime();
            fun = Visiting;
        }
        else
        {
            occupyCase = null;
            occupyCaseDA = null;
            CaseLost();
        }
    }

    private void Visiting()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            occupyCase.ExitCase(clerkEty);
            isInCase = false;
            clerkEty.assets.ShowUI();
            occupyCase = null;
            occupyCaseDA = null;
            VisitOver();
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
