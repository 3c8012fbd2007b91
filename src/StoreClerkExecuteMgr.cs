/*
 * Dispatches idle store clerks to work while the store is open. OpenStore subscribes to store
 * events and copies the clerks who can work into clerkList. Each event handler only records an
 * ExecuteAction in the single executeFun slot, and Update runs and clears that slot once per call.
 * The Execute methods walk clerkList backward, hand each clerk with the matching duty to a work
 * behavior while work remains, and remove that clerk from the list; CheckExecuteBehavior tries
 * them in priority order. Clerks return through ClerkFree, and CloseStore unsubscribes and sends
 * in-store clerks to stopWork.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class StoreClerkExecuteMgr
{
    /// <summary>
    /// Returns true when no idle clerks remain, which stops CheckExecuteBehavior from trying
    /// further jobs; Update discards the result.
    /// </summary>
    public delegate bool ExecuteAction();
    /// <summary>
    /// Idle clerks available for dispatch; a clerk leaves this list when given a job and rejoins
    /// through ClerkFree.
    /// </summary>
    private List<StoreClerkEntity> clerkList;
    private StoreClerkMgr mgr;
    private GameManager gameMgr;
    private MyStoreManager storeMgr;
    private EventManager eventMgr;
    /// <summary>
    /// Single pending dispatch run by the next Update; a later event overwrites it rather than
    /// queuing behind it.
    /// </summary>
    private ExecuteAction executeFun;
    public StoreClerkExecuteMgr(StoreClerkMgr _mgr)
    {
        mgr = _mgr;
        gameMgr = BaseSingle<GameManager>.GetInstance();
        storeMgr = BaseSingle<MyStoreManager>.GetInstance();
        eventMgr = BaseSingle<EventManager>.GetInstance();

        clerkList = new List<StoreClerkEntity>();
    }

    /// <summary>
    /// 营业
    /// </summary>
    public void OpenStore()
    {
        eventMgr.AddListener("STORE_CASE_PROPS_CHANGE", OnStoreCasePropsChangeHandle);
        eventMgr.AddListener("TRUCK_ARRIVE", OnStoreTruckArriveHandle);
        eventMgr.AddListener("STORE_CASE_CHANGE", OnStoreCaseChangeHandle);
        eventMgr.AddListener("HAS_FREE_COUNTER", OnHasFreeCounterHandle);
        eventMgr.AddListener("HAS_VISITOR_PAYMENT", OnHasVisitorHandle);
        eventMgr.AddListener("CHANGE_DUTY_CLERK", OnChangeDutyClerkHandle);

        // Starts from every clerk; the travel check and the rest/fire filter below trim it to
        // those who can work.
        clerkList = new List<StoreClerkEntity>(mgr.clerkList);

        // Runs before the rest filter, so every traveller is pulled out and placed whether or not
        // the filter would also drop them.
        CheckTravelExecuteBehavior();

        for (int i = clerkList.Count - 1; i >= 0; i--)
        {
            StoreClerkEntity ety = clerkList[i];
            // State is refreshed first so IsRest is read after the refresh.
            ety.RefreshAssetsState();
            if (ety.clerkDA.IsRest)
            {
                clerkList.Remove(ety);
            }
            else if (ety.isFire)
            {
                clerkList.Remove(ety);
            }
        }

        // Dispatches at once instead of waiting for the first event.
        CheckExecuteBehavior();
    }
    /// <summary>
    /// 打烊
    /// </summary>
    public void CloseStore()
    {
        eventMgr.RemoveListener("STORE_CASE_PROPS_CHANGE", OnStoreCasePropsChangeHandle);
        eventMgr.RemoveListener("TRUCK_ARRIVE", OnStoreTruckArriveHandle);
        eventMgr.RemoveListener("STORE_CASE_CHANGE", OnStoreCaseChangeHandle);
        eventMgr.RemoveListener("HAS_FREE_COUNTER", OnHasFreeCounterHandle);
        eventMgr.RemoveListener("HAS_VISITOR_PAYMENT", OnHasVisitorHandle);
        eventMgr.RemoveListener("CHANGE_DUTY_CLERK", OnChangeDutyClerkHandle);

        // Walks the full roster, not only idle clerks, so clerks who are working are stopped too.
        clerkList = new List<StoreClerkEntity>(mgr.clerkList);
        foreach (StoreClerkEntity ety in clerkList)
        {
            if (!ety.isFire && ety.clerkDA.IsInStore)
            {
                ety.ChangeBehavior(StoreClerkBehaviorType.stopWork);
            }
        }
        // Drops any pending dispatch so nothing runs after closing.
        executeFun = null;
    }

    private void OnChangeDutyClerkHandle(EventData e)
    {
        ClerkData da = e.GetParameter<ClerkData>("clerkDA");
        // Only clerks in the store are re-evaluated; the entity is matched by ClerkData reference.
        if (da.IsInStore)
        {
            foreach (StoreClerkEntity ety in mgr.clerkList)
            {
                if (ety.clerkDA == da)
                {
                    ClerkChangeDuty(ety);
                }
            }
        }
    }

    /// <summary>
    /// 清除当前的营业对象
    /// </summary>
    public void CleanStoreData()
    {
        clerkList.Clear();
        executeFun = null;
    }

    private void OnHasVisitorHandle(EventData e)
    {
        // If nothing is pending, only the matching job is scheduled; if another job is already
        // pending, the full CheckExecuteBehavior pass replaces it so neither job is lost. The
        // other event handlers below follow the same rule.
        if (executeFun == null)
        {
            executeFun = ExecutePayment;
        }
        else
        {
            executeFun = CheckExecuteBehavior;
        }
    }

    private void OnHasFreeCounterHandle(EventData e)
    {
        if (executeFun == null)
        {
            executeFun = ExecutePayment;
        }
        else
        {
            executeFun = CheckExecuteBehavior;
        }
    }

    private void OnStoreCaseChangeHandle(EventData e)
    {
        if (executeFun == null)
        {
            executeFun = ExecuteBuildingCase;
        }
        else
        {
            executeFun = CheckExecuteBehavior;
        }
    }

    private void OnStoreTruckArriveHandle(EventData e)
    {
        if (executeFun == null)
        {
            executeFun = ExecuteDischargeCargo;
        }
        else
        {
            executeFun = CheckExecuteBehavior;
        }
    }

    private void OnStoreCasePropsChangeHandle(EventData e)
    {
        if (executeFun == null)
        {
            executeFun = ExecuteShelves;
        }
        else
        {
            executeFun = CheckExecuteBehavior;
        }
    }

    /// <summary>
    /// 营业员空闲出来(行为变更触发)
    /// </summary>
    /// <param name="ety">Ety.</param>
    public void ClerkFree(StoreClerkEntity ety)
    {
        // Guards against adding the same clerk twice.
        if (clerkList.IndexOf(ety) == -1)
        {
            clerkList.Add(ety);
        }
        // Always schedules a full pass, replacing any narrower pending job.
        executeFun = CheckExecuteBehavior;
    }

    /// <summary>
    /// 移除缓存中的营业员对象(调用此接口后应该立即调用ChangeBehavior切换可营业员行为)
    /// </summary>
    /// <param name="ety">Ety.</param>
    public void RemoveClerkFree(StoreClerkEntity ety)
    {
        // Only drops the clerk from the idle list; it schedules nothing.
        clerkList.Remove(ety);
    }

    /// <summary>
    /// 营业员被解雇
    /// </summary>
    /// <param name="ety">Ety.</param>
    public void ClerkFire(StoreClerkEntity ety)
    {
        // The clerk leaves the idle list first so no dispatch picks it up.
        clerkList.Remove(ety);
        if (ety.GetCurrBehaviorType() == StoreClerkBehaviorType.payment)//如果是结算时直接解雇要等待结算结束后才解雇
        {
            SCPaymentBehavior behavior = ety.GetBehavior() as SCPaymentBehavior;
            // A fire during an active payment is deferred: the counter's completion callback,
            // overwritten here, performs it.
            if (behavior.occupyCounter.isPaymenting)
            {
                behavior.occupyCounter.payCompleteFun = () =>
                {
                    ety.ChangeBehavior(StoreClerkBehaviorType.fire);
                };
                return;
            }
        }
        ety.ChangeBehavior(StoreClerkBehaviorType.fire);
    }

    /// <summary>
    /// 营业员变更职责
    /// </summary>
    /// <param name="ety">Ety.</param>
    public void ClerkChangeDuty(StoreClerkEntity ety)
    {
        // The current behavior decides whether the clerk keeps working or is released.
        StoreClerkBehaviorType type = ety.GetCurrBehaviorType();
        
        //变更的时候需要检查是否是正在工作中
        if (type == StoreClerkBehaviorType.payment)
        {
            // Losing the 收银 duty ends payment work, but only after a payment that is already
            // running.
            if (!ety.clerkDA.HasDuty(ClerkDutyType.收银))
            {
                SCPaymentBehavior behavior = ety.GetBehavior() as SCPaymentBehavior;
                if (behavior.occupyCounter.isPaymenting)
                {
                    behavior.occupyCounter.payCompleteFun = () =>
                    {
                        ClerkFree(ety);
                        ety.ChangeBehavior(StoreClerkBehaviorType.wait);
                    };
                    return;
                }
                else
                {
                    ClerkFree(ety);
                    ety.ChangeBehavior(StoreClerkBehaviorType.wait);
                    return;
                }
            }
            else
            {
                SCPaymentBehavior behavior = ety.GetBehavior() as SCPaymentBehavior;
                // The clerk still has the duty but the counter is idle, so the clerk is released
                // and can be dispatched again.
                if (!behavior.occupyCounter.isPaymenting)
                {
                    ClerkFree(ety);
                    ety.ChangeBehavior(StoreClerkBehaviorType.wait);
                    return;
                }
            }
        }
        else if (type == StoreClerkBehaviorType.buildingCase || type == StoreClerkBehaviorType.buildingFrontCase)
        {
            // Building clerks are released only if they lost the 建造 duty; otherwise they keep
            // building.
            if (!ety.clerkDA.HasDuty(ClerkDutyType.建造))
            {
                ClerkFree(ety);
                ety.ChangeBehavior(StoreClerkBehaviorType.wait);
                return;
            }
        }
        else if (type == StoreClerkBehaviorType.dischargeCargo)
        {
            if (!ety.clerkDA.HasDuty(ClerkDutyType.搬运))
            {
                ClerkFree(ety);
                ety.ChangeBehavior(StoreClerkBehaviorType.wait);
                return;
            }
        }
        else if (type == StoreClerkBehaviorType.shelves)
        {
            if (!ety.clerkDA.HasDuty(ClerkDutyType.补货))
            {
                ClerkFree(ety);
                ety.ChangeBehavior(StoreClerkBehaviorType.wait);
                return;
            }
        }
        else
        {
            // A clerk in any other behavior just rejoins the idle list; the behavior itself is
            // left unchanged.
            ClerkFree(ety);
        }
    }

    private bool ExecutePayment()
    {
        
        // Cashiers are sent out only while visitors wait to pay; with no visitors the method
        // returns false even if clerks remain.
        if (storeMgr.waitToPaymentVisitorList.Count > 0)
        {
            for (int i = clerkList.Count - 1; i >= 0; i--)
            {
                // The free-counter count is read again on each pass, so assignment stops once it
                // reaches zero.
                if(storeMgr.freeCounterList.Count <= 0)
                {
                    break;
                }
                StoreClerkEntity ety = clerkList[i];
                if (ety.clerkDA.HasDuty(ClerkDutyType.收银))
                {
                    clerkList.RemoveAt(i);
                    ety.ChangeBehavior(StoreClerkBehaviorType.payment);
                }
            }
            if (clerkList.Count <= 0)
            {
                return true;
            }
        }
        return false;
    }

    private bool ExecuteBuildingCase()
    {
        for (int i = clerkList.Count - 1; i >= 0; i--)
        {
            StoreClerkEntity ety;
            // Inside cases under construction take precedence over front cases. Both counts are
            // read again for each clerk, and the loop ends when neither list has entries.
            if (storeMgr.buildingCaseList.Count > 0)
            {
                ety = clerkList[i];
                if (ety.clerkDA.HasDuty(ClerkDutyType.建造))
                {
                    clerkList.RemoveAt(i);
                    ety.ChangeBehavior(StoreClerkBehaviorType.buildingCase);
                }
            }
            else if (storeMgr.buildingFrontCaseList.Count > 0)
            {
                ety = clerkList[i];
                if (ety.clerkDA.HasDuty(ClerkDutyType.建造))
                {
                    clerkList.RemoveAt(i);
                    ety.ChangeBehavior(StoreClerkBehaviorType.buildingFrontCase);
                }
            }
            else
            {
                break;
            }
        }
        // True means no idle clerks remain.
        if (clerkList.Count <= 0)
        {
            return true;
        }
        return false;
    }

    private bool ExecuteDischargeCargo()
    {
        for (int i = clerkList.Count - 1; i >= 0; i--)
        {
            // Stops as soon as no arrived truck is listed.
            if(storeMgr.arriveTruckList.Count <= 0)
            {
                break;
            }
            StoreClerkEntity ety = clerkList[i];
            if (ety.clerkDA.HasDuty(ClerkDutyType.搬运))
            {
                clerkList.RemoveAt(i);
                ety.ChangeBehavior(StoreClerkBehaviorType.dischargeCargo);
            }
        }
        if (clerkList.Count <= 0)
        {
            return true;
        }
        return false;
    }

    private bool ExecuteShelves()
    {
        for (int i = clerkList.Count - 1; i >= 0; i--)
        {
            // Stops once no case box is listed as needing restock.
            if(storeMgr.emptyCaseBoxList.Count <= 0)
            {
                break;
            }
            StoreClerkEntity ety = clerkList[i];
            if (ety.clerkDA.HasDuty(ClerkDutyType.补货))
            {
                clerkList.RemoveAt(i);
                ety.ChangeBehavior(StoreClerkBehaviorType.shelves);
            }
        }
        if (clerkList.Count <= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 需要先于其他状态检查的状态
    /// </summary>
    /// <returns></returns>
    private bool CheckExecuteBehavior()
    {
        // The call order sets the priority: payment, then unloading, restocking and building. Each
        // step ends the pass when it leaves no idle clerk.
        if (ExecutePayment())
        {
            return true;
        }
        if (ExecuteDischargeCargo())
        {
            return true;
        }
        if (ExecuteShelves())
        {
            return true;
        }
        if (ExecuteBuildingCase())
        {
            return true;
        }
        
        // Fallback: remaining cashiers are sent to payment while counters remain, and are
        // removed from clerkList as they are assigned.
        for (int i = clerkList.Count - 1; i >= 0; i--)
        {
            if (storeMgr.freeCounterList.Count <= 0)
            {
                break;
            }
            StoreClerkEntity ety = clerkList[i];
            if (ety.clerkDA.HasDuty(ClerkDutyType.收银))
            {
                clerkList.RemoveAt(i);
                ety.ChangeBehavior(StoreClerkBehaviorType.payment);
            }

        }
        // Always false, so a caller cannot tell from this result whether clerks are still idle.
        return false;
    }

    /// <summary>
    /// 检查旅游开始
    /// </summary>
    private void CheckTravelExecuteBehavior()
    {
        TeamtravelData travelDA = gameMgr.GameStation.travelDA;
        if (travelDA != null)
        {
            int stayDay = travelDA.StayDay;
            // Only a non-positive stay count is handled: 0 starts the trip, and a negative count
            // with IsEndTravel ends it.
            if (stayDay <= 0)
            {
                StoreClerkEntity leaderEty = null;
                List<StoreClerkEntity> etyList = new List<StoreClerkEntity>();
                StoreClerkEntity ety;
                //挑出所有旅途清单内的营业员，并从营业员里去掉(之后的循环不再去匹配，并且按队长-成员的顺序排序)
                for (int i = clerkList.Count - 1; i >= 0; i--)
                {
                    ety = clerkList[i];
                    // The leader is held aside so it is appended after all members.
                    if(ety.clerkDA.id == travelDA.leaderId)
                    {
                        leaderEty = ety;
                        clerkList.RemoveAt(i);
                        continue;
                    }
                    if (travelDA.MemberList.Contains(ety.clerkDA.id))
                    {
                        etyList.Add(ety);
                        clerkList.RemoveAt(i);
                    }
                }
                if (leaderEty != null)
                {
                    etyList.Add(leaderEty);
                }
                // With a negative count and IsEndTravel false, the travellers stay out of the idle
                // list and their behavior is not changed.
                if (stayDay == 0)
                {
                    // Example: the first traveller goes to x = 500 and the next to 560, so the
                    // leader, appended last, ends up furthest right.
                    Vector2 pos = new Vector2(440f, 0);
                    for (int j = 0; j < etyList.Count; j++)
                    {
                        ety = etyList[j];
                        pos.x += 60f;
                        ety.SetCurrPosition(pos);
                        ety.ChangeBehavior(StoreClerkBehaviorType.startTravel);
                    }
                }
                else if (travelDA.IsEndTravel)
                {
                    // Returning travellers mirror this on the left at -500, -560 and so on.
                    Vector2 pos = new Vector2(-440f, 0);
                    for (int j = 0; j < etyList.Count; j++)
                    {
                        ety = etyList[j];
                        pos.x -= 60f;
                        ety.SetCurrPosition(pos);
                        ety.ChangeBehavior(StoreClerkBehaviorType.overTravel);
                    }
                }
            }
        }
    }

    public void CheckGotoFairExecuteBehavior()
    {
        // Rebuilds the idle list from the full roster.
        clerkList = new List<StoreClerkEntity>(mgr.clerkList);
        for (int i = clerkList.Count - 1; i >= 0; i--)
        {
            StoreClerkEntity ety = clerkList[i];
            ety.RefreshAssetsState();
            //因为出去后不会执行RefreshAssetsState所以在赶集时直接外部调用RefreshAssetsState
            if (!ety.isFire && !ety.clerkDA.IsTravel)//旅游中的不能赶集
            {
                ety.ChangeBehavior(StoreClerkBehaviorType.startFair);
            }
        }
    }

    public void CheckBacktoFairExecuteBehavior()
    {
        // Starts at x = -440 and steps 60 left per attendee, so the first attendee visited sits at
        // -500 and the next at -560.
        Vector2 pos = new Vector2(-440f, 0);
        StoreClerkEntity ety;
        List<ClerkData> attendClerkList = BaseSingle<FairManager>.GetInstance().attendClerkList;
        for (int i = clerkList.Count - 1; i >= 0; i--)
        {
            ety = clerkList[i];
            // Walks clerkList as left by its last rebuild; only fair attendees are repositioned,
            // but every clerk who is neither fired nor travelling gets overFair.
            if (attendClerkList.Contains(ety.clerkDA))
            {
                pos.x -= 60f;
                ety.SetCurrPosition(pos);
            }
            if (!ety.isFire && !ety.clerkDA.IsTravel)//旅游中的不能直接执行返回集市行为
            {
                ety.ChangeBehavior(StoreClerkBehaviorType.overFair);
            }
        }
    }

    public void Update()
    {
        if (executeFun != null)
        {
            // The slot is cleared before the call, so the action, or anything it triggers, can
            // schedule the next dispatch without that being erased.
            ExecuteAction fun = executeFun;
            executeFun = null;
            fun();
        }
    }
}
