/*
 * Assigns a store's idle clerks to jobs during a fair. StartFair subscribes to fair events and
 * copies the store's clerks into clerkList, the pool of idle clerks. Each handler for this store
 * only records which Execute method to run; Update runs it once and clears it. If a second event
 * arrives before Update, the choice falls back to CheckExecuteBehavior, which tries every job in a
 * fixed order. Execute methods take clerks with the needed duty out of clerkList and switch their
 * behaviour, and clerks return through ClerkFree.
 */
using UnityEngine;
using System.Collections.Generic;

public class FairStoreExecuteMgr
{
	List<FairClerkEntity> clerkList = null;
	FairStoreEntity storeEty = null;
	EventManager eventMgr;
	/// <summary>
	/// Job for the next Update, or null when none is pending. It holds only one job, so a later
	/// event replaces an earlier one with CheckExecuteBehavior.
	/// </summary>
	StoreClerkExecuteMgr.ExecuteAction executeFun = null;
	public FairStoreExecuteMgr(FairStoreEntity _storeEty)
	{
		storeEty = _storeEty;
		eventMgr = BaseSingle<EventManager>.GetInstance();
	}
	public void StartFair()
	{
		eventMgr.AddListener("FAIR_CASE_PROPS_CHANGE", OnFairCasePropsChangeHandle);
		eventMgr.AddListener("FAIR_DESTRUCTION_BOX", OnDestructionBoxHandle);
		eventMgr.AddListener("FAIR_FIX_BOX", OnFixBoxHandle);
		eventMgr.AddListener("FAIR_DEFENSE_BOX", OnDefenseBoxHandle);
		eventMgr.AddListener("FAIR_DEFENSE_BOX_RESULT", OnDefenseBoxResultHandle);
		eventMgr.AddListener("FAIR_ROBGUEST", OnRobGuestHandle);
		eventMgr.AddListener("FAIR_DEFENSE_ROBGUEST", OnDefenseRobGuestHandle);
		eventMgr.AddListener("FAIR_DEFENSE_ROBGUEST_RESULT", OnDefenseRobGuestResultHandle);
		eventMgr.AddListener("FAIR_HAS_VISITOR_PAYMENT", OnHasVisitorHandle);
		// Both events share one handler and carry the store data under fsDA. StopFair must remove
		// the same pairs.
		eventMgr.AddListener("HAS_FREE_COUNTER", OnHasVisitorHandle);
		eventMgr.AddListener("FAIR_CHANGE_DUTY_CLERK", OnChangeDutyClerkHandle);

		// A copy, so removing busy clerks leaves storeEty.clerkList intact.
		clerkList = new List<FairClerkEntity>(storeEty.clerkList);

		CheckExecuteBehavior();
	}

	public void StopFair()
	{
		eventMgr.RemoveListener("FAIR_CASE_PROPS_CHANGE", OnFairCasePropsChangeHandle);
		eventMgr.RemoveListener("FAIR_DESTRUCTION_BOX", OnDestructionBoxHandle);
		eventMgr.RemoveListener("FAIR_FIX_BOX", OnFixBoxHandle);
		eventMgr.RemoveListener("FAIR_DEFENSE_BOX", OnDefenseBoxHandle);
		eventMgr.RemoveListener("FAIR_DEFENSE_BOX_RESULT", OnDefenseBoxResultHandle);
		eventMgr.RemoveListener("FAIR_ROBGUEST", OnRobGuestHandle);
		eventMgr.RemoveListener("FAIR_DEFENSE_ROBGUEST", OnDefenseRobGuestHandle);
		eventMgr.RemoveListener("FAIR_DEFENSE_ROBGUEST_RESULT", OnDefenseRobGuestResultHandle);
		eventMgr.RemoveListener("FAIR_HAS_VISITOR_PAYMENT", OnHasVisitorHandle);
		eventMgr.RemoveListener("HAS_FREE_COUNTER", OnHasVisitorHandle);
		eventMgr.RemoveListener("FAIR_CHANGE_DUTY_CLERK", OnChangeDutyClerkHandle);
	}

	/// <summary>
	/// Matches by reference against all of the store's clerks, including busy ones.
	/// </summary>
	void OnChangeDutyClerkHandle(EventData e)
	{
		ClerkData clerkDA = e.GetParameter<ClerkData>("clerkDA");
		foreach(var ety in storeEty.clerkList)
		{
			if(ety.clerkDA == clerkDA)
			{
				ClerkChangeDuty(ety);
			}
		}
	}

	/// <summary>
	/// Releases a clerk whose current job no longer matches its duties. A payment clerk in the
	/// middle of a payment is released through the counter's payCompleteFun, so the payment
	/// finishes first; otherwise it is freed at once. Clerks on other jobs are left alone.
	/// </summary>
	public void ClerkChangeDuty(FairClerkEntity ety)
	{
		FairClerkBehaviorType currType = ety.GetCurrBehaviorType();
		if(currType == FairClerkBehaviorType.payment)
		{
			if(!ety.clerkDA.HasDuty(ClerkDutyType.剁手节_收银))
			{
				if(storeEty.counterEty.isPaymenting)
				{
					storeEty.counterEty.payCompleteFun = ()=>
					{
						ClerkFree(ety);
						ety.ChangeBehavior( FairClerkBehaviorType.wait );
					};
				}
				else
				{
					ClerkFree(ety);
					ety.ChangeBehavior( FairClerkBehaviorType.wait );
				}
			}
		}
		else if(currType == FairClerkBehaviorType.shelves)
		{
			if(!ety.clerkDA.HasDuty(ClerkDutyType.剁手节_补货))
			{
				ClerkFree(ety);
				ety.ChangeBehavior( FairClerkBehaviorType.wait );
			}
		}
	}

	///////////////////////////////////////////////////////// EventDelegate ////////////////////////////////////////////////////
	void OnHasVisitorHandle(EventData e)
	{
		// Store data is compared by reference, so events for other stores are ignored.
		FairStoreEntityData fairStoreData = e.GetParameter<FairStoreEntityData>("fsDA");
		if(fairStoreData == storeEty.data)
		{
			if(executeFun == null)
			{
				executeFun = ExecutePayment;
			}
			else
			{
				executeFun = CheckExecuteBehavior;
			}
		}
	}

	void OnDefenseRobGuestResultHandle(EventData e)
	{
		FairStoreEntityData fairStoreData = e.GetParameter<FairStoreEntityData>("fsDA");
		if(fairStoreData == storeEty.data)
		{
			fairStoreData.waitToDefenseRobGuestList.Remove(fairStoreData);
		}
	}
	void OnDefenseRobGuestHandle(EventData e)
	{
		FairStoreEntityData fairStoreData = e.GetParameter<FairStoreEntityData>("fsDA");
		if(fairStoreData == storeEty.data)
		{
			// Each request adds this store's own data to the list as one pending entry, and the
			// result handler removes one, so the count tracks unanswered requests.
			fairStoreData.waitToDefenseRobGuestList.Add(fairStoreData);
			if(executeFun == null)
			{
				executeFun = ExecuteDefenseRobGuset;
			}
			else
			{
				executeFun = CheckExecuteBehavior;
			}
		}
	}

	void OnRobGuestHandle(EventData e)
	{
		FairStoreEntityData fairStoreData = e.GetParameter<FairStoreEntityData>("fsDA");
		if(fairStoreData == storeEty.data)
		{
			if(executeFun == null)
			{
				executeFun = ExecuteRobGuest;
			}
			else
			{
				executeFun = CheckExecuteBehavior;
			}
		}
	}

	void OnDefenseBoxResultHandle(EventData e)
	{
		// Matched by store index, not by reference. On success the box leaves the defence list,
		// its prop goes off the shelf (or the empty box is redrawn), and it moves from the restock
		// list to the fix list. On failure, a box that still has props in it and is not already
		// listed is queued for restocking.
		FairStoreBoxEntityData fsbDA = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
		if(fsbDA.storeIndex == storeEty.data.storeIndex)
		{
			storeEty.data.waitToDefenseBoxList.Remove(fsbDA);
			fsbDA.isDestroy = false;
			if(e.GetParameter<ResultType>("res") == ResultType.success)
			{
				fsbDA.isInComplete = false;

				if(fsbDA.HasProps())
				{
					fsbDA.fpiDA.OffShelves();
					fsbDA.UnSetProps();
					BaseSingle<FairManager>.GetInstance().RefreshPropsToPropsCombo(fsbDA.storeIndex);

				}
				else
				{
					fsbDA.itemUI.RenderView();

				}
				if(storeEty.data.emptyCaseBoxList.Contains(fsbDA.itemUI))
				{
					storeEty.data.emptyCaseBoxList.Remove(fsbDA.itemUI);
				}
				storeEty.data.waitToFixBoxList.Add(fsbDA);
				if(executeFun == null)
				{
					executeFun = ExecuteFixBox;
				}
				else
				{
					executeFun = CheckExecuteBehavior;
				}
				BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_break");
			}
			else
			{
				if(fsbDA.HasProps() && fsbDA.IsInBox && !storeEty.data.emptyCaseBoxList.Contains(fsbDA.itemUI))
				{
					storeEty.data.emptyCaseBoxList.Add(fsbDA.itemUI);
					if(executeFun == null)
					{
						executeFun = ExecuteShelves;
					}
					else
					{
						executeFun = CheckExecuteBehavior;
					}
				}

			}
		}
	}

	void OnDefenseBoxHandle(EventData e)
	{
		FairStoreEntityData fairStoreData = e.GetParameter<FairStoreEntityData>("fsDA");
		if(storeEty.data == fairStoreData)
		{
			var fsbDA = e.GetParameter<FairStoreBoxEntityData>("fsbDA");
			fairStoreData.waitToDefenseBoxList.Add(fsbDA);
			// Dropped from emptyCaseBoxList so it does not count toward restocking while defence
			// is pending.
			fairStoreData.emptyCaseBoxList.Remove(fsbDA.itemUI);
			if(executeFun == null)
			{
				executeFun = ExecuteDefenseBox;
			}
			else
			{
				executeFun = CheckExecuteBehavior;
			}
		}
	}
	void OnFixBoxHandle(EventData e)
	{
		FairStoreEntityData fairStoreData = e.GetParameter<FairStoreEntityData>("fsDA");
		if(storeEty.data == fairStoreData)
		{
			if(executeFun == null)
			{
				executeFun = ExecuteFixBox;
			}
			else
			{
				executeFun = CheckExecuteBehavior;
			}
		}
	}

	void OnDestructionBoxHandle(EventData e)
	{
		FairStoreEntityData fairStoreData = e.GetParameter<FairStoreEntityData>("fsDA");
		if(storeEty.data == fairStoreData)
		{
			if(executeFun == null)
			{
				executeFun = ExecuteDestructionBox;
			}
			else
			{
				executeFun = CheckExecuteBehavior;
			}
		}
	}

	void OnFairCasePropsChangeHandle(EventData eda)
	{
		FairStoreEntityData fairStoreData = eda.GetParameter<FairStoreEntityData>("fsDA");
		if(storeEty.data == fairStoreData)
		{
			if(executeFun == null)
			{
				executeFun = ExecuteShelves;
			}
			else
			{
				executeFun = CheckExecuteBehavior;
			}
		}
	}
	///////////////////////////////////////////////////////////// API ////////////////////////////////////////////////////
	public void ReleaseCounter()
	{
		storeEty.counterEty.ShutdownCounter();
	}

	/// <summary>
	/// Adds the clerk at most once, then schedules a full check, since one clerk may suit any
	/// queue.
	/// </summary>
	public void ClerkFree(FairClerkEntity ety)
	{
		if(clerkList.IndexOf(ety) == -1)
		{
			clerkList.Add(ety);
		}

		executeFun = CheckExecuteBehavior;
	}

	public void RemoveClerkFree(FairClerkEntity ety)
	{
		clerkList.Remove(ety);
	}
	///////////////////////////////////////////////////////////// Execute ////////////////////////////////////////////////////
	bool ExecutePayment()
	{
		// Runs only when visitors are waiting. Walks idle clerks from the end, sends those with
		// the duty to payment, and stops once the counter has a clerk. Returns true only if no
		// idle clerk is left.
		if(storeEty.data.waitToPaymentVisitorList.Count > 0)
		{
			for(int i = clerkList.Count - 1;i >= 0;i--)
			{
				if(storeEty.counterEty.clerkEty != null)
				{
					break;
				}
				var clerkEty = clerkList[i];
				if(clerkEty.clerkDA.HasDuty(ClerkDutyType.剁手节_收银))
				{
					clerkList.RemoveAt(i);

					clerkEty.ChangeBehavior(FairClerkBehaviorType.payment);
				}
			}
			if(clerkList.Count <= 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Iterates backwards so RemoveAt(i) skips no entry. The loop stops when the restock list is
	/// empty, but this method does not shrink it, so every idle restock clerk is sent while any box
	/// waits. Returning true, when every idle clerk is busy, lets CheckExecuteBehavior stop early.
	/// </summary>
	public bool ExecuteShelves()
	{
		for(int i = clerkList.Count - 1;i >= 0;i--)
		{
			if(storeEty.data.emptyCaseBoxList.Count <= 0)
			{
				break;
			}
			var clerkEty = clerkList[i];
			if(clerkEty.clerkDA.HasDuty(ClerkDutyType.剁手节_补货))
			{
				clerkList.RemoveAt(i);
				clerkEty.ChangeBehavior(FairClerkBehaviorType.shelves);
			}
		}
		if(clerkList.Count <= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same pattern, driven by the destruction list.
	/// </summary>
	public bool ExecuteDestructionBox()
	{
		for(int i = clerkList.Count - 1;i >= 0;i--)
		{
			if(storeEty.data.waitToDestructionBoxList.Count <= 0)
			{
				break;
			}
			var clerkEty = clerkList[i];
			if(clerkEty.clerkDA.HasDuty(ClerkDutyType.剁手节_搞事))
			{
				clerkList.RemoveAt(i);
				clerkEty.ChangeBehavior(FairClerkBehaviorType.destructionBox);
			}
		}
		if(clerkList.Count <= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same pattern, driven by the defence list.
	/// </summary>
	public bool ExecuteDefenseBox()
	{
		for(int i = clerkList.Count - 1;i >= 0;i--)
		{
			if(storeEty.data.waitToDefenseBoxList.Count <= 0)
			{
				break;
			}
			var clerkEty = clerkList[i];
			if(clerkEty.clerkDA.HasDuty(ClerkDutyType.剁手节_安保))
			{
				clerkList.RemoveAt(i);
				clerkEty.ChangeBehavior(FairClerkBehaviorType.defenseBox);
			}
		}
		if(clerkList.Count <= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Either of the two listed duties qualifies.
	/// </summary>
	public bool ExecuteFixBox()
	{
		for(int i = clerkList.Count - 1;i >= 0;i--)
		{
			if(storeEty.data.waitToFixBoxList.Count <= 0)
			{
				break;
			}
			var clerkEty = clerkList[i];
			if(clerkEty.clerkDA.HasDuty(ClerkDutyType.剁手节_安保) || clerkEty.clerkDA.HasDuty(ClerkDutyType.剁手节_补货))
			{
				clerkList.RemoveAt(i);
				clerkEty.ChangeBehavior(FairClerkBehaviorType.fixBox);
			}
		}

		if(clerkList.Count <= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same pattern, driven by the rob list.
	/// </summary>
	public bool ExecuteRobGuest()
	{
		for(int i = clerkList.Count - 1;i >= 0;i--)
		{
			if(storeEty.data.waitToRobGuestList.Count <= 0)
			{
				break;
			}
			var clerkEty = clerkList[i];
			if(clerkEty.clerkDA.HasDuty(ClerkDutyType.剁手节_搞事))
			{
				clerkList.RemoveAt(i);
				clerkEty.ChangeBehavior(FairClerkBehaviorType.robGuest);
			}
		}

		if(clerkList.Count <= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same pattern, driven by the guest-defence list.
	/// </summary>
	public bool ExecuteDefenseRobGuset()
	{
		for(int i = clerkList.Count - 1;i >= 0;i--)
		{
			if(storeEty.data.waitToDefenseRobGuestList.Count <= 0)
			{
				break;
			}
			var clerkEty = clerkList[i];
			if(clerkEty.clerkDA.HasDuty(ClerkDutyType.剁手节_安保))
			{
				clerkList.RemoveAt(i);
				clerkEty.ChangeBehavior(FairClerkBehaviorType.defenseRobGuest);
			}
		}

		if(clerkList.Count <= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Defers a full check to the next Update.
	/// </summary>
	public void ExecuteAttackStore()
	{
		executeFun = CheckExecuteBehavior;
	}

	/// <summary>
	/// Tries ExecutePayment, ExecuteDefenseBox, ExecuteDefenseRobGuset, ExecuteFixBox,
	/// ExecuteShelves, ExecuteDestructionBox and ExecuteRobGuest in that order, stopping once one
	/// leaves no idle clerk. Remaining idle clerks with the payment duty are then offered the
	/// counter even with an empty queue, and the offer stops as soon as the counter has a clerk.
	/// </summary>
	public bool CheckExecuteBehavior()
	{
		if(ExecutePayment())
		{
			return true;
		}
		if(ExecuteDefenseBox())
		{
			return true;
		}
		if(ExecuteDefenseRobGuset())
		{
			return true;
		}
		if(ExecuteFixBox())
		{
			return true;
		}

		if(ExecuteShelves())
		{
			return true;
		}

		if(ExecuteDestructionBox())
		{
			return true;
		}

		if(ExecuteRobGuest())
		{
			return true;
		}

		foreach(var clerkEty in clerkList)
		{
			if(storeEty.counterEty.clerkEty != null)
			{
				break;
			}
			if(clerkEty.clerkDA.HasDuty(ClerkDutyType.剁手节_收银))
			{
				clerkEty.ChangeBehavior(FairClerkBehaviorType.payment);
			}
		}

		return false;
	}

	/// <summary>
	/// Runs at most one scheduled job per call and clears it afterwards, so each burst of events
	/// leads to one pass.
	/// </summary>
	public void Update()
	{
		if(executeFun != null)
		{

			executeFun();
			executeFun = null;
		}

	}
}
