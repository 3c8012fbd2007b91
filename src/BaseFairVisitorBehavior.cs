/*
 * Runs each fair visitor through pooled behaviours, one per FairVisitorBehaviorType, and each one
 * works as a per-frame delegate. GetBehavior hands out a pooled or new instance, EnterBehavior
 * binds it to a visitor entity, the owner calls Update every frame, and RecoveryBehavior puts it
 * back in the pool. Movement is a small state machine: MoveToPos stores a target and sets fun to
 * MoveFun, which steps the anchored x and, on arrival, sets fun to the stored callback. Subclasses
 * chain these moves: get-down walks to x 440 and then starts shopping, while leave and payment
 * walk to a side before the visitor is recovered.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BaseFairVisitorBehavior
{
	/// <summary>
	/// Set by each subclass constructor and used as the pool key by RecoveryBehavior; a plain base
	/// instance keeps the enum's default value.
	/// </summary>
	public FairVisitorBehaviorType type;
	protected FairVisitorEntity visitorEty;
	/// <summary>
	/// The action Update runs each frame, or null when idle. Movement, arrival callbacks and the
	/// payment countdown take turns by reassigning it.
	/// </summary>
	protected System.Action fun;
	/// <summary>
	/// targetX is the x being walked to. moveDir is the signed speed in units per second, and its
	/// sign also picks the arrival test in MoveFun.
	/// </summary>
	float targetX, moveDir;
	/// <summary>
	/// Working copy of the anchored position that MoveFun advances and writes back every frame.
	/// </summary>
	Vector2 oriPos;
	System.Action moveCallBackFun;
	/// <summary>
	/// Static, so idle behaviours are shared across all visitors.
	/// </summary>
	static Dictionary<FairVisitorBehaviorType, List<BaseFairVisitorBehavior>> behaviorPool = new Dictionary<FairVisitorBehaviorType, List<BaseFairVisitorBehavior>>();

	/// <summary>
	/// Any type without a case falls back to a plain base instance, whose Update does nothing until
	/// a move is started.
	/// </summary>
	static BaseFairVisitorBehavior GetNewBehavior(FairVisitorBehaviorType type)
	{
		switch(type)
		{
		case FairVisitorBehaviorType.getDown:
		{
			return new FVGetDownBehavior();
		}
		case FairVisitorBehaviorType.leave:
		{
			return new FVLeaveBehavior();
		}
		case FairVisitorBehaviorType.payment:
		{
			return new FVPaymentBehavior();
		}
		case FairVisitorBehaviorType.shopping:
		{
			return new FVShoppingBehavior();
		}
		}
		return new BaseFairVisitorBehavior();

	}

	/// <summary>
	/// Takes the first pooled instance of this type or builds a new one, creating the pool entry on
	/// the first request. visitorEty stays null until EnterBehavior is called.
	/// </summary>
	public static BaseFairVisitorBehavior GetBehavior(FairVisitorBehaviorType type)
	{
		List<BaseFairVisitorBehavior> poolList;
		if(!behaviorPool.TryGetValue(type, out poolList))
		{
			poolList = new List<BaseFairVisitorBehavior>();
			behaviorPool.Add(type, poolList);
		}
		BaseFairVisitorBehavior behavior;
		if(poolList.Count > 0)
		{
			behavior = poolList[0];
			poolList.RemoveAt(0);
		}
		else
		{
			behavior = GetNewBehavior(type);
		}

		return behavior;
	}


	/// <summary>
	/// Yields null when the pooled or created instance is not a T.
	/// </summary>
	public static T GetBehavior<T>(FairVisitorBehaviorType type) where T : BaseFairVisitorBehavior
	{
		return GetBehavior(type) as T;
	}

	/// <summary>
	/// There is no duplicate check, so recovering the same instance twice puts it in the pool
	/// twice. ExitBehavior is not called here.
	/// </summary>
	public static void RecoveryBehavior(BaseFairVisitorBehavior behavior)
	{
		List<BaseFairVisitorBehavior> poolList;
		if(!behaviorPool.TryGetValue(behavior.type, out poolList))
		{
			poolList = new List<BaseFairVisitorBehavior>();
			behaviorPool.Add(behavior.type, poolList);
		}

		poolList.Add(behavior);
	}

	public virtual void Update()
	{
		if(fun != null)
		{
			fun();
		}

	}

	public virtual void EnterBehavior(FairVisitorEntity _visiorEty)
	{
		visitorEty = _visiorEty;
	}

	/// <summary>
	/// Clears the entity and the pending action so a pooled instance does nothing if updated.
	/// moveCallBackFun, targetX and moveDir keep their values.
	/// </summary>
	public virtual void ExitBehavior()
	{
		visitorEty = null;
		fun = null;
	}

	/// <summary>
	/// Chooses a side x of ±440 to walk to. On layer 2 the sign follows the current x: x 100 walks
	/// to 440 and x -100 walks to -440; outside -440..440 no move starts and fun is unchanged. On
	/// other layers the store index parity sets the sign, and layer 0 mirrors it: store 1 on layer
	/// 0 goes to -440, store 2 on layer 0 goes to 440.
	/// </summary>
	protected void MoveToBackstage(System.Action _moveCallBackFun)
	{
		if(visitorEty.layerIndex == 2)
		{
			var currPos = visitorEty.transform.anchoredPosition;
			if(currPos.x > 0f && currPos.x <= 440)
			{
				MoveToPos(440, _moveCallBackFun);
			}
			else if(currPos.x <= 0f && currPos.x >= -440)
			{
				MoveToPos(-440, _moveCallBackFun);
			}
		}
		else
		{
			int moveDirX = -1;
			if(visitorEty.storeIndex % 2 == 1)
			{
				moveDirX = 1;
			}
			if(visitorEty.layerIndex == 0)
			{
				MoveToPos(-440 * moveDirX, _moveCallBackFun);
			}
			else
			{
				MoveToPos(440 * moveDirX, _moveCallBackFun);
			}
		}

	}

	/// <summary>
	/// Faces right when moving toward +x. If the visitor is already at the target, the callback (or
	/// null) becomes fun directly, so it runs on the next Update and not at once.
	/// </summary>
	protected void MoveToPos(float _targetX, System.Action _moveCallBackFun)
	{
		targetX = _targetX;
		oriPos = visitorEty.transform.anchoredPosition;
		if(_targetX > oriPos.x)
		{
			moveDir = visitorEty.moveSpeed;
			visitorEty.SetFlipX(true);
		}
		else if(_targetX < oriPos.x)
		{
			moveDir = -visitorEty.moveSpeed;
			visitorEty.SetFlipX(false);
		}
		else
		{
			if(_moveCallBackFun != null)
			{
				fun = _moveCallBackFun;
			}
			else
			{
				fun = null;
			}
			return;
		}

		moveCallBackFun = _moveCallBackFun;
		fun = MoveFun;
	}

	/// <summary>
	/// Adds speed times frame time and snaps to the target on overshoot. For example, at speed 200
	/// and 0.05 s per frame, x 400 becomes 410, and a step past 440 is clamped to 440. On arrival
	/// the callback replaces fun and first runs next frame.
	/// </summary>
	void MoveFun()
	{
		oriPos.x += Time.deltaTime * moveDir;

		if(moveDir > 0f)
		{
			if(oriPos.x >= targetX)
			{
				oriPos.x = targetX;
				if(moveCallBackFun != null)
				{
					fun = moveCallBackFun;
				}
				else
				{
					fun = null;
				}
				moveCallBackFun = null;
			}
		}
		else
		{
			if(oriPos.x <= targetX)
			{
				oriPos.x = targetX;
				if(moveCallBackFun != null)
				{
					fun = moveCallBackFun;
				}
				else
				{
					fun = null;
				}
				moveCallBackFun = null;
			}
		}

		visitorEty.transform.anchoredPosition = oriPos;
	}

	/// <summary>
	/// Re-reads the entity's speed while keeping the current direction. With moveDir 0, before any
	/// move, the result is negative.
	/// </summary>
	public void RefreshMoveSpeed()
	{
		if(moveDir > 0)
		{
			moveDir = visitorEty.moveSpeed;
		}
		else
		{
			moveDir = -visitorEty.moveSpeed;
		}
	}

	/// <summary>
	/// Coroutine that pops tips above the visitor every 0.3 s, and only for store index 0. Fixed
	/// keys show one tip and are dropped; any other key is treated as a prop id and shows one tip
	/// per unit, counting its value down. For example, {"addCoin":5, "p1":2} shows one coin tip and
	/// two prop tips over three waits. The passed dictionary is modified and then emptied.
	/// </summary>
	protected IEnumerator FlyTips(Dictionary<string, int> tips)
	{
		if(visitorEty.storeIndex == 0)
		{
			Transform parnet = visitorEty.assets.transfrom.parent;

			Vector2 pos = visitorEty.assets.transfrom.anchoredPosition;
			pos.y += 100;
			List<string> kList = new List<string>(tips.Keys);
			while (kList.Count > 0)
			{
				RectTransform rt;
				var key = kList[0];
				float initCount = 1f;
				if(key == "addPraise")
				{
					rt = StoreEntityTipsUI.GetNewRatingTipEntity(tips[key]);
					kList.RemoveAt(0);
				}
				else if(key == "addCoin")
				{
					rt = StoreEntityTipsUI.GetTipsCoinEntity(tips[key]);
					kList.RemoveAt(0);
				}
				else if(key == "addMoney")
				{
					rt = StoreEntityTipsUI.GetNewCashTipEntity(tips[key]);
					kList.RemoveAt(0);
					BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_gainMoney");
				}
				else if(key == "addRating")
				{
					rt = StoreEntityTipsUI.GetTipEntity("TipsRating2");
					initCount = 2f;
					kList.RemoveAt(0);
				}
				else
				{
					rt = StoreEntityTipsUI.GetBuyPropsTipEntity(key);
					tips[key] = tips[key] - 1;
					if(tips[key] <= 0)
					{
						kList.RemoveAt(0);
					}
				}

				rt.SetParent(parnet);
				rt.anchoredPosition = pos;
				rt.localScale = Vector3.one;

				StoreEntityTipsUI.RecoveryTipEntity(rt, initCount);

				yield return new WaitForSeconds(0.3f);
			}
		}

		tips.Clear();
	}

}

public class FVGetDownBehavior:BaseFairVisitorBehavior
{
	public FVGetDownBehavior()
	{
		type = FairVisitorBehaviorType.getDown;
	}

	public override void EnterBehavior(FairVisitorEntity _visiorEty)
	{
		base.EnterBehavior(_visiorEty);

		MoveToPos(440, GoinFairCallBack);
	}

	void GoinFairCallBack()
	{
		// The layer changes before ChangeBehavior, so the visitor is already on layer 0 when
		// shopping begins.
		visitorEty.ChangeLayer(visitorEty.fvEtyDA.storeIndex, 0);
		visitorEty.ChangeBehavior(FairVisitorBehaviorType.shopping);
	}

}

public class FVLeaveBehavior:BaseFairVisitorBehavior
{
	public FVLeaveBehavior()
	{
		type = FairVisitorBehaviorType.leave;
	}
	public override void EnterBehavior(FairVisitorEntity _visiorEty)
	{
		base.EnterBehavior(_visiorEty);
		MoveToBackstage(LeaveCallBack);
	}

	void LeaveCallBack()
	{
		visitorEty.Recovery();

	}
}

public class FVPaymentBehavior:BaseFairVisitorBehavior
{
	/// <summary>
	/// Set by TakeCounter and cleared when payment finishes.
	/// </summary>
	public FairStoreCounterEntity occupyCounter;
	SliderUI sldUI;
	/// <summary>
	/// paymentTime is the total the counter reports; processTime counts it down to drive the
	/// progress bar.
	/// </summary>
	float paymentTime, processTime;
	public FVPaymentBehavior()
	{
		type = FairVisitorBehaviorType.payment;
	}

	public override void EnterBehavior(FairVisitorEntity _visiorEty)
	{
		base.EnterBehavior(_visiorEty);
		MoveToBackstage(MoveToStageCallBack);
	}

	public override void ExitBehavior()
	{
		base.ExitBehavior();
	}

	/// <summary>
	/// Joins the store's payment queue on layer 2 and walks to a slot 30 units per queue position
	/// from the pay x: +x for even stores and -x for odd stores, clamped to ±440. For example, pay
	/// x 200, an even store and index 2 give 260. The event is built only when the queue was empty,
	/// and it is sent after this visitor is queued and moving.
	/// </summary>
	void MoveToStageCallBack()
	{
		visitorEty.ChangeLayer(visitorEty.fvEtyDA.storeIndex, 2);
		var storeData = BaseSingle<FairManager>.GetInstance().GetFairStoreData(visitorEty.fvEtyDA.storeIndex);
		List<FVPaymentBehavior> paymentList = storeData.waitToPaymentVisitorList;
		EventData e = null;
		if(paymentList.Count <= 0)
		{
			e = new EventData("FAIR_HAS_VISITOR_PAYMENT");
			e.SetParameter("fsDA", storeData);
		}
		paymentList.Add(this);
		int index = storeData.waitToPaymentVisitorList.IndexOf(this);
		float posX = visitorEty.mgr.storeUI.paymentPosXDic[storeData.storeIndex];
		if(storeData.storeIndex % 2 == 0)
		{
			posX = posX + (index) * 30;
		}
		else
		{
			posX = posX - (index) * 30;
		}
		posX = Mathf.Clamp(posX, -440, 440);
		MoveToPos(posX, null);
		if(e != null)
		{
			e.Send();
			e.CleanUp();
		}

	}

	/// <summary>
	/// Recomputes the slot after the queue changes using the queue index plus one. If the visitor
	/// is not queued, IndexOf gives -1, which becomes slot 0.
	/// </summary>
	public void ResetWaitPos()
	{
		var storeData = BaseSingle<FairManager>.GetInstance().GetFairStoreData(visitorEty.fvEtyDA.storeIndex);
		var index = storeData.waitToPaymentVisitorList.IndexOf(this) + 1;

		float posX = visitorEty.mgr.storeUI.paymentPosXDic[storeData.storeIndex];
		if(storeData.storeIndex % 2 == 0)
		{
			posX = posX + (index) * 30;
		}
		else
		{
			posX = posX - (index) * 30;
		}
		posX = Mathf.Clamp(posX, -440, 440);
		MoveToPos(posX, null);
	}

	/// <summary>
	/// Walks to the pay x first; the timed payment starts only on arrival.
	/// </summary>
	public void TakeCounter(FairStoreCounterEntity counter)
	{
		occupyCounter = counter;
		var storeData = BaseSingle<FairManager>.GetInstance().GetFairStoreData(visitorEty.fvEtyDA.storeIndex);

		MoveToPos(visitorEty.mgr.storeUI.paymentPosXDic[storeData.storeIndex], MoveToCounterCallBack);

	}

	void MoveToCounterCallBack()
	{
		sldUI = SliderUI.GetNewEntity();
		sldUI.SetParent(visitorEty.transform);
		sldUI.transfrom.anchoredPosition = new Vector2(0, 130f);
		sldUI.transfrom.SetAsFirstSibling();
		sldUI.SetProgress(0f);

		paymentTime = occupyCounter.GetPaymentTime(visitorEty);
		processTime = paymentTime;
		fun = Payment;
	}

	/// <summary>
	/// Progress is elapsed over total: 1.5 s of 3 s gives 0.5. When the countdown ends, the basket
	/// is sold, the walk off stage starts, and the counter is released, in that order. Once a move
	/// starts, MoveToBackstage replaces fun, so Payment stops running.
	/// </summary>
	void Payment()
	{
		processTime -= Time.deltaTime;
		if(processTime <= 0)
		{
			BuyProps();

			MoveToBackstage(MoveLeaveCallBack);
			visitorEty.assets.transfrom.Find("img_backet").gameObject.SetActive(true);
			occupyCounter.CompletePayment(visitorEty);
			occupyCounter = null;
			if(sldUI != null)
			{
				sldUI.CleanUp();
				sldUI = null;
			}
		}
		else
		{
			if(sldUI != null)
			{
				sldUI.SetProgress((paymentTime - processTime) / paymentTime);
			}
		}
	}

	/// <summary>
	/// Profit per prop is (price − cost) × count, using the case box price when the prop is on sale
	/// and the base price otherwise. For example, price 12, cost 8 and 3 bought give 12. The total
	/// is added to sellCount and shown as a single cash tip.
	/// </summary>
	void BuyProps()
	{
		var fairMgr = BaseSingle<FairManager>.GetInstance();
		var storeData = fairMgr.GetFairStoreData(visitorEty.fvEtyDA.storeIndex);
		int totalProfit = 0;

		foreach(var propsCID in visitorEty.fvEtyDA.shoppingDic.Keys)
		{
			var propsInfoData = storeData.GetFairPropsInfoData(propsCID);
			var currProps = propsInfoData.pVO;
			int buyCount = visitorEty.fvEtyDA.shoppingDic[propsCID];
			propsInfoData.totalSaleCount += buyCount;
			int currPrice;
			if(propsInfoData.IsOnSell)
			{
				currPrice = fairMgr.GetFairCaseBoxData(propsInfoData.caseBoxPos).Price;
			}
			else
			{
				currPrice = currProps.price;
			}
			int profit = (currPrice - currProps.cost) * buyCount;
			totalProfit += profit;
		}

		storeData.sellCount += totalProfit;

		RectTransform rt = StoreEntityTipsUI.GetNewCashTipEntity(totalProfit);

		Vector2 pos = visitorEty.assets.transfrom.anchoredPosition;
		rt.SetParent(visitorEty.assets.transfrom.parent);
		pos.y += 100;
		rt.anchoredPosition = pos;
		rt.localScale = Vector3.one;

		StoreEntityTipsUI.RecoveryTipEntity(rt, 1f);
	}

	void MoveLeaveCallBack()
	{
		visitorEty.Recovery();
	}
}
