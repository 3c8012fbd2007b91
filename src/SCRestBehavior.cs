using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tired clerk rests: goes into a clerk lounge with a free place, stays for the lounge's visit
/// time (leaving restores stamina), then is free again. Without a lounge the clerk waits
/// backstage and looks for one every few seconds.
/// </summary>
public class SCRestBehavior : SCVisitCaseBehavior
{
    public SCRestBehavior()
    {
        type = StoreClerkBehaviorType.rest;
    }

    protected override IEnumerable<SCClerkVisitCaseFunctionData> FreeCases()
    {
        foreach (SCClerkLoungeFunctionData lounge in BaseSingle<MyStoreManager>.GetInstance().clerkLoungeList)
        {
            if (lounge.HasPosition())
            {
                yield return lounge;
            }
        }
    }

    protected override void NoCase()
    {
        // No lounge: rest backstage and look again later.
        time = 3;
        MoveToBackstage(WaitForLounge);
    }

    protected override void CaseLost()
    {
        FindCase();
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
                    FindCase();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Leaving the lounge (its ExitCase gives the stamina back) or being kicked out frees the clerk.
    /// </summary>
    protected override void VisitOver()
    {
        ClerkFree();
    }
}
