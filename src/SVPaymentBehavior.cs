/*
 * Runs a store visitor through checkout. After walking backstage, the visitor joins the store
 * manager's shared payment queue and walks to a slot whose x depends on its queue position. It
 * then ticks a waiting timer until a counter calls TakeCounter. The visitor walks to that counter,
 * and a slider fills while the counter's payment time counts down. When the time runs out, the
 * execute data gathered during the visit becomes currency, feedback and tips, and the visitor
 * walks off to x -440 to be recovered. Each step runs per frame through the inherited fun
 * delegate, which every step replaces.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SVPaymentBehavior : BaseStoreVisitorBehavior {
	private SCBaseCounterFunctionData occupyCounter;
	private SliderUI sldUI;
	/// <summary>
	/// paymentTime holds the full duration from the counter; processTime counts down from it each
	/// frame, and their difference over paymentTime gives the slider progress.
	/// </summary>
	private float paymentTime;
	private float processTime;
	//构造方法
	public SVPaymentBehavior() {
		type = StoreVisitorBehaviorType.payment;
}

	public override void EnterBehavior(StoreVisitorEntity _visitorEty) {
		base.EnterBehavior(_visitorEty);
		MoveToBackstage(MoveToStageCallBack);
		// Resets the queue wait kept on the visitor data, so the threshold in WaitingPay is
		// measured from zero for this payment.
		visitorEty.svEtyDA.paymentTime = 0;
}

	public override void ExitBehavior() {
		base.ExitBehavior();
		if (sldUI != null) {
			UITools.RecoveryUIEntity(sldUI);
			sldUI = null;
		}
}

	private void MoveToStageCallBack() {
		// Cleared here so the check below can tell whether handling the event gave this behavior a
		// new step.
		fun = null;
		Vector2 ppPos = visitorEty.GetCurrPosition();
		// Places the visitor at x 440, the right end of the queue range, before it walks left to
		// its slot.
		ppPos.x = 440;
		visitorEty.SetCurrPosition(ppPos);
		visitorEty.ChangeLayer(-1, 0);

		List<SVPaymentBehavior> svPaymentList = MyStoreManager.GetInstance().waitToPaymentVisitorList;
		int startCount = svPaymentList.Count;
		svPaymentList.Add(this);
		// The event goes out only when the queue changes from empty to non-empty.
		if (startCount <= 0) {
			EventManager.GetInstance().Send("HAS_VISITOR_PAYMENT");
		}
		if (fun == null) {
			// Slot index is the 1-based queue length after adding; the third visitor gets 158 + 3
			// * 30 = 248, and from the tenth on (158 + 300 = 458) x is capped at 440.
			int poxIndex = svPaymentList.Count;
			float poxX = 158 + poxIndex * 30;
			poxX = Mathf.Min(poxX, 440);
			MoveToPos(poxX, MoveToWaitPosCallBack);
		}
	}

	public void ResetWaitPos() {
		List<SVPaymentBehavior> svPaymentList = MyStoreManager.GetInstance().waitToPaymentVisitorList;
		// Uses the same 1-based index as entry; if this behavior is no longer in the list, IndexOf
		// gives -1, so the index is 0 and x is 158.
		int poxIndex = svPaymentList.IndexOf(this) + 1;
		float poxX = 158 + poxIndex * 30;
		poxX = Mathf.Min(poxX, 440);
		MoveToPos(poxX, MoveToWaitPosCallBack);
}
//接单
public void TakeCounter(SCBaseCounterFunctionData counter) {
		occupyCounter = counter;
		// The visitor stops 20 units right of the counter item's anchored x.
		MoveToPos(occupyCounter.sfcEtyDA.itemUI.transfrom.anchoredPosition.x + 20, MoveToCounterCallBack);
}

	private void MoveToCounterCallBack() {
		// The slider is created once, 130 above the visitor, and set as first sibling so it sits
		// behind the visitor's other children.
		if (sldUI == null) {
			sldUI = SliderUI.GetNewEntity();
			sldUI.SetParent(visitorEty.transform);
			sldUI.transfrom.anchoredPosition = new Vector2(0, 130);
			((Transform)sldUI.transfrom).SetAsFirstSibling();
			sldUI.SetProgress(0);
		}
		// With a payment time of zero or less, Payment settles on the first frame, because
		// processTime starts at or below 0.
		paymentTime = occupyCounter.GetPaymentTime(visitorEty);
		processTime = paymentTime;
		fun = Payment;
	}

	private void Payment() {
		processTime -= Time.deltaTime;
		if (processTime <= 0) {
			//结算
			GameManager main = GameManager.GetInstance();
			StoreVisitorEntityData data = visitorEty.svEtyDA;
			// Clearing comes before CompletePayment and ExecutePaymentFun because those fill the
			// keys read below.
			data.CleanUpExecuteData();
			occupyCounter.CompletePayment(visitorEty);
			data.ExecutePaymentFun();

			Dictionary<string, int> tipsDic = new Dictionary<string, int>();
			//金钱
			if (data.TryGetExecuteData<int>("money", out int money)) {
				tipsDic.Add("addMoney", money);
				main.AddStoreCurrency(StoreCurrencyType.金钱, money);
				main.AddStoreProfit(money);
			}
			//铜钱
			if (data.TryGetExecuteData<int>("coin", out int coin)) {
				tipsDic.Add("addCoin", coin);
				main.AddStoreCurrency(StoreCurrencyType.铜钱, coin);
			}
			//好评
			data.TryGetExecuteData<int>("feedBackValue", out int praise);
			bool noFeedBackValue = data.HasExecuteData("noFeedBackValue");
			//在订单检测的好评
			foreach (FeedbackData item in visitorEty.svEtyDA.feedbackList) {
				praise += item.score;
				if (item.score < 0 && noFeedBackValue) {
					continue;
				}
				main.TodayFeedbackList.Add(item);
			}
			//新经验
			if (data.TryGetExecuteData<IdeaVO>("idea", out IdeaVO ivo)) {
				// The buffered event shows the idea dialog; on confirm it drops all listeners,
				// adds the idea and calls the continuation so the buffer can move on.
				GameFunctionBufferEventData feedBackBufferEvent = new GameFunctionBufferEventData() {
					buffFun = delegate(Action fun) {
						ShowNewIdeaUI.ShowShowNewIdeaUI(data.sviDA.vVO, ivo);
						ShowNewIdeaUI.OnConfirm.AddListener(delegate (EventData e) {
						ShowNewIdeaUI.OnConfirm.RemoveAllListener();
						OfficeManager.GetInstance().AddIdea(ivo.id);
						fun();
					});
					},
					buffName = "SVPaymentBehavior line:119"
				};
				feedBackBufferEvent.Send();
			}
			// A positive total goes into the visitor's feedback; a negative one shows a -1 praise
			// tip unless suppressed; zero or a suppressed negative shows talk 13.
			if (praise > 0) {
				visitorEty.ComfirmFeedback(praise);
			}
			else if (praise < 0 && !noFeedBackValue) {
				tipsDic.Add("addPraise", -1);
			}
			else {
				visitorEty.ShowTalk(13);
			}
			GameRunner.CurrMainRunner.StartCoroutine(FlyTips(tipsDic));
			//结账结束
			occupyCounter = null;
			visitorEty.assets.img_backet.SetActive(true);
			visitorEty.svEtyDA.shoppingDic.Clear();
			UITools.RecoveryUIEntity(sldUI);
			sldUI = null;
			fun = MoveToLeave;
		}
		else {
			// Example: paymentTime 4 and processTime 1 give progress 0.75.
			sldUI.SetProgress((paymentTime - processTime) / paymentTime);
		}
	}

	private void MoveToLeave() {
		MoveToPos(-440, MoveLeaveCallBack);
	}

	private void MoveLeaveCallBack() {
		visitorEty.Recovery();
	}

	private void MoveToWaitPosCallBack() {
		// paymentTime lives on the visitor data across ResetWaitPos moves, so once the threshold
		// is reached, later slots start no timer.
		if (visitorEty.svEtyDA.paymentTime < MyStoreManager.GetInstance().PaymentFeedbackTime) {
			fun = WaitingPay;
		}
		else {
			fun = null;
		}
	}

	private void WaitingPay() {
		visitorEty.svEtyDA.paymentTime += Time.deltaTime;
		// Past the threshold, a queue feedback is requested; when one is returned, it is recorded,
		// a -1 rating tip shows 100 above the visitor for 1 second, and WaitPaymentCount grows.
		// Talk 14 shows and the timer stops either way.
		if (visitorEty.svEtyDA.paymentTime >= MyStoreManager.GetInstance().PaymentFeedbackTime) {
			FeedbackData fd = FeedbackManager.GetInstance().Add排队结账Feedback(visitorEty.svEtyDA.sviDA.vVO.icon);
			if (fd != null) {
				visitorEty.svEtyDA.feedbackList.Add(fd);
				RectTransform ratingTips = StoreEntityTipsUI.GetNewRatingTipEntity(-1);
				Vector2 pos = visitorEty.GetCurrPosition();
				ratingTips.SetParent(visitorEty.transform.parent);
				pos.y += 100;
				ratingTips.anchoredPosition = pos;
				ratingTips.localScale = Vector3.one;
				StoreEntityTipsUI.RecoveryTipEntity(ratingTips, 1);
				// 绩效引导
				if (NoviceManager.GetInstance().ShowNoviceConvSP(12)) {
					// 金钱
					NoviceManager.GetInstance().AddHelpTips(3);
					// 铜钱
					NoviceManager.GetInstance().AddHelpTips(4);
					// 好评
					NoviceManager.GetInstance().AddHelpTips(5);
				}
				visitorEty.svEtyDA.sviDA.WaitPaymentCount++;
			}
			visitorEty.ShowTalk(14);
			fun = null;
		}
	}
}
