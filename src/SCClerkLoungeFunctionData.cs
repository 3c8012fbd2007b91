/*
 * A clerk rest area. It registers in the store's lounge list so it can be found, and a clerk who
 * leaves regains hit points. Cleanup kicks resting clerks out and unregisters the area. Capacity
 * is shared with visitors through the inherited count.
 */
using System.Collections.Generic;

/// <summary>
/// 休息区处理
/// </summary>
public class SCClerkLoungeFunctionData : SCClerkVisitCaseFunctionData
{
    public SCClerkLoungeFunctionData():base(StoreCaseFunctionType.clerkLounge)
    {
        
    }

    public override void SetCaseData(StoreInsideCaseEntityData caseDA)
    {
        // Registered before base setup and removed in CleanUp, so the store's lounge list holds it
        // for as long as the case exists.
        BaseSingle<MyStoreManager>.GetInstance().clerkLoungeList.Add(this);
        base.SetCaseData(caseDA);
    }

    public override Dictionary<string, int> ExitCase(StoreClerkEntity ety)
    {
        // Each completed rest adds 100 hp. A clerk with the fatigue-bonus quirk then has its
        // values recomputed, and the assets state is refreshed before the base exit.
        ety.clerkDA.AddHp(100);
        if (ety.clerkDA.Has特殊癖好效果(StoreEffectType.癖好_疲劳时能力加成))
        {
            ety.clerkDA.RefreshValue();
        }

        ety.RefreshAssetsState();

        return base.ExitCase(ety);
    }

    public override float GetVisitTime()
    {
        return 5;
    }

    public bool HasPosition()
    {
        // True while visitors and clerks together are under the limit; with a Limit of 0 there is
        // never room.
        return GetVisitorCount() < Limit;
    }

    /// <summary>
    /// 数据还原
    /// </summary>
    public override void CleanUp()
    {
        BaseSingle<MyStoreManager>.GetInstance().clerkLoungeList.Remove(this);
        // Runs before base cleanup, which clears clerkList. Only clerks in the rest behavior are
        // kicked out.
        foreach (var ety in clerkList)
        {
            var clerkBehavior = ety.GetBehavior();
            if (clerkBehavior != null)
            {
                if(clerkBehavior is SCRestBehavior)
                {
                    (clerkBehavior as SCRestBehavior).KickOutCase();
                }
            }
        }
        base.CleanUp();
    }
}
