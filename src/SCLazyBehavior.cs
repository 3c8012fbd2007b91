using UnityEngine;

/// <summary>
/// A clerk with the lazy quirk slacks off instead of taking work: slips into an indoor smoking
/// area with a free place for its visit time, or, without one, idles backstage for a few
/// seconds. Then the clerk is free again.
/// </summary>
public class SCLazyBehavior : BaseStoreClerkBehavior
{
    private SCSmokingCaseFunctionData occupyCase;
    private StoreInsideCaseEntityData smokingCaseDA;
    private bool isInCase;
    private float time;

    public SCLazyBehavior()
    {
        type = StoreClerkBehaviorType.Lazy;
    }

    public override void EnterBehavior(StoreClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        StartLazy();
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
        smokingCaseDA = null;
        base.ExitBehavior();
    }

    /// <summary>
    /// 吸烟区被拆除时踢出
    /// </summary>
    public void KickOutCase()
    {
        // Called while the smoking area walks its own clerk list, so the case is only forgotten
        // here, not exited.
        occupyCase = null;
        smokingCaseDA = null;
        if (isInCase)
        {
            isInCase = false;
            clerkEty.assets.ShowUI();
        }
        LazyOver();
    }

    private void StartLazy()
    {
        foreach (SCSmokingCaseFunctionData smoking in BaseSingle<MyStoreManager>.GetInstance().smokingCaseList)
        {
            if (smoking.HasPosition())
            {
                StoreInsideCaseEntityData caseDA = FindCaseData(smoking);
                if (caseDA != null && caseDA.IsActivity)
                {
                    occupyCase = smoking;
                    smokingCaseDA = caseDA;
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
        // Nowhere to smoke: idle backstage.
        time = UnityEngine.Random.Range(3f, 6f);
        MoveToBackstage(Idle);
    }

    private void Idle()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            LazyOver();
        }
    }

    private void MoveToCaseLayerCallBack()
    {
        clerkEty.ChangeLayer(smokingCaseDA.floorIndex, smokingCaseDA.GetCaseLayer());
        MoveToPos(clerkEty.GetCasePosX(smokingCaseDA.caseIndex), MoveToCaseCallBack);
    }

    private void MoveToCaseCallBack()
    {
        fun = null;
        if (occupyCase != null && smokingCaseDA.IsActivity && smokingCaseDA.function == occupyCase && occupyCase.EnterCase(clerkEty))
        {
            isInCase = true;
            clerkEty.assets.HideUI();
            time = occupyCase.GetVisitTime();
            fun = Smoking;
        }
        else
        {
            occupyCase = null;
            smokingCaseDA = null;
            time = UnityEngine.Random.Range(3f, 6f);
            fun = Idle;
        }
    }

    private void Smoking()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            occupyCase.ExitCase(clerkEty);
            isInCase = false;
            clerkEty.assets.ShowUI();
            occupyCase = null;
            smokingCaseDA = null;
            LazyOver();
        }
    }

    /// <summary>
    /// 偷懒结束
    /// </summary>
    private void LazyOver()
    {
        fun = null;
        StoreClerkEntity ety = clerkEty;
        ClerkFree();
        // ClerkFree may roll the lazy quirk again; asking for the running behaviour changes
        // nothing, so the slacking starts over here.
        if (ety.GetBehavior() == this && clerkEty != null && fun == null)
        {
            StartLazy();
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
