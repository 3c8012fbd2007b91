using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A clerk with the lazy quirk slacks off instead of taking work: slips into an indoor smoking
/// area with a free place for its visit time, or, without one, idles backstage for a few
/// seconds. Then the clerk is free again.
/// </summary>
public class SCLazyBehavior : SCVisitCaseBehavior
{
    public SCLazyBehavior()
    {
        type = StoreClerkBehaviorType.Lazy;
    }

    protected override IEnumerable<SCClerkVisitCaseFunctionData> FreeCases()
    {
        foreach (SCSmokingCaseFunctionData smoking in BaseSingle<MyStoreManager>.GetInstance().smokingCaseList)
        {
            if (smoking.HasPosition())
            {
                yield return smoking;
            }
        }
    }

    protected override void NoCase()
    {
        // Nowhere to smoke: idle backstage.
        time = UnityEngine.Random.Range(3f, 6f);
        MoveToBackstage(Idle);
    }

    protected override void CaseLost()
    {
        time = UnityEngine.Random.Range(3f, 6f);
        fun = Idle;
    }

    private void Idle()
    {
        time -= Time.deltaTime;
        if (time <= 0)
        {
            VisitOver();
        }
    }

    /// <summary>
    /// 偷懒结束
    /// </summary>
    protected override void VisitOver()
    {
        fun = null;
        StoreClerkEntity ety = clerkEty;
        ClerkFree();
        // ClerkFree may roll the lazy quirk again; asking for the running behaviour changes
        // nothing, so the slacking starts over here.
        if (ety.GetBehavior() == this && clerkEty != null && fun == null)
        {
            FindCase();
        }
    }
}
