/*
 * A clerk smoking area that stays in the store's smoking case list for as long as it exists and
 * reports whether a place is free. Cleanup unregisters it and kicks out clerks in the lazy
 * behavior before the base clears its clerk list.
 */
using System.Collections.Generic;

public class SCSmokingCaseFunctionData : SCClerkVisitCaseFunctionData
{
    public SCSmokingCaseFunctionData():base(StoreCaseFunctionType.smokingCase)
    {
    }

    public override void SetCaseData(StoreInsideCaseEntityData caseDA)
    {
        BaseSingle<MyStoreManager>.GetInstance().smokingCaseList.Add(this);

        base.SetCaseData(caseDA);
    }

    public bool HasPosition()
    {
        // True while visitors and clerks together stay below the limit.
        return GetVisitorCount() < Limit;
    }

    /// <summary>
    /// 数据还原
    /// </summary>
    public override void CleanUp()
    {
        BaseSingle<MyStoreManager>.GetInstance().smokingCaseList.Remove(this);
        foreach (var ety in clerkList)
        {
            var clerkBehavior = ety.GetBehavior();
            if (clerkBehavior != null)
            {
                if(clerkBehavior is SCLazyBehavior)
                {
                    (clerkBehavior as SCLazyBehavior).KickOutCase();
                }
            }
        }
        base.CleanUp();
    }
}
