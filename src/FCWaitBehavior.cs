/*
 * Parks an idle clerk: it is sent backstage and, once it arrives, ReportFree switches it to the
 * sendLeaflets behavior.
 */
using UnityEngine;

public class FCWaitBehavior : BaseFairClerkBehavior
{
    public FCWaitBehavior()
    {
        type = FairClerkBehaviorType.wait;
    }
    public override void EnterBehavior(FairClerkEntity _clerkEty)
    {
        base.EnterBehavior(_clerkEty);
        MoveToBackstage(ReportFree);
    }
    public override void ExitBehavior()
    {
        base.ExitBehavior();
    }
    /// <summary>
    /// 汇报空闲状态到经理
    /// </summary>
    private void ReportFree()
    {
        clerkEty.ChangeBehavior(FairClerkBehaviorType.sendLeaflets);
    }
}
