/*
 * Lets clerks occupy a facility case alongside visitors. Clerks are kept in a separate list, but
 * both kinds count against the same limit. SetCaseData must run first, since it creates clerkList
 * after the base setup.
 */
using System.Collections.Generic;

/// <summary>
/// 店员使用家园设施处理
/// </summary>
public class SCClerkVisitCaseFunctionData : SCBaseVisitCaseFunctionData
{
    protected List<StoreClerkEntity> clerkList;

    public SCClerkVisitCaseFunctionData(StoreCaseFunctionType type) : base(type)
    {
    }

    public override void SetCaseData(StoreInsideCaseEntityData caseDA)
    {
        base.SetCaseData(caseDA);

        clerkList = new List<StoreClerkEntity>();
    }

    public virtual bool EnterCase(StoreClerkEntity ety)
    {
        // Unlike visitors, clerks get no exemption from the limit.
        if (GetVisitorCount() >= Limit)
        {
            return false;
        }

        slotUI.AddClerk(ety.clerkDA);
        clerkList.Add(ety);
        sicEtyDA.itemUI.ani_using.SetActive(true);
        return true;
    }

    public virtual Dictionary<string, int> ExitCase(StoreClerkEntity ety)
    {
        if (clerkList != null)
        {
            if(clerkList.Remove(ety))
            {
                slotUI.RemoveClerk(ety.clerkDA);
                if(GetVisitorCount() == 0)
                {
                    sicEtyDA.itemUI.ani_using.SetActive(false);
                }
            }
        }
        // Always returns null here, and the lounge override passes this null on to its callers.
        return null;
    }

    /// <summary>
    /// 获得当前的访问者数量
    /// </summary>
    /// <returns></returns>
    protected override int GetVisitorCount()
    {
        // Visitors plus clerks: two visitors and one clerk give 3.
        int count = base.GetVisitorCount();
        if (clerkList != null)
        {
            count += clerkList.Count;
        }
        return count;
    }

    public override void CleanUp()
    {
        // Subclasses that kick clerks out must do so before calling this, since the list is
        // emptied here.
        clerkList.Clear();
        clerkList = null;
        base.CleanUp();
    }
}
