/*
 * Picks a random case box from the visitor's target list and sets a want count from the visitor's
 * purchase amount and the box stock. The visitor walks to the box, going backstage to change floor
 * or layer when needed, then buys. The purchase runs the visitor data's shopping function over
 * execute data, subtracts stock, records feedback, awards money and coin, and waits while the tips
 * fly before returning to findNeed. Any stock change on the chosen box while this behavior is
 * active sends the visitor back to findNeed; ExitBehavior removes that listener and the execute
 * keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SVShoppingBehavior : BaseStoreVisitorBehavior {
	/// <summary>
	/// The chosen box; it is listened to only after the stock check in Shopping passes.
	/// </summary>
	private StoreCaseBoxEntityData scbEtyDA;
	private float waitTime;

	//构造方法
	public SVShoppingBehavior() {
		type = StoreVisitorBehaviorType.shopping;
}

	public override void EnterBehavior(StoreVisitorEntity _visitorEty) {
		base.EnterBehavior(_visitorEty);
		Shopping();
	}
	public override void ExitBehavior() {
		// Keys are removed before the state update is dispatched, so observers see them gone.
		visitorEty.svEtyDA.RemoveExecuteData("targetPID");
		visitorEty.svEtyDA.RemoveExecuteData("wantCount");
		visitorEty.svEtyDA.DispatcherStateUpdate();
		if (scbEtyDA != null) {
			scbEtyDA.OnPropsChange.RemoveListener(OnPropsChangeHandle);
			scbEtyDA = null;
		}
		base.ExitBehavior();
}

	private void Shopping() {
		List<StoreCaseBoxEntityData> targetList = visitorEty.svEtyDA.targetList;
		// The picked box is removed from the targets, so later shopping passes choose among the
		// rest.
		scbEtyDA = targetList[UnityEngine.Random.Range(0, targetList.Count)];
		targetList.Remove(scbEtyDA);
		//库存 为 0，则更换需求
		if(scbEtyDA.itemUI == null || !scbEtyDA.HasProps()) {
			visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
			return;
		}

		int targetPID = scbEtyDA.spiDA.id;
		visitorEty.svEtyDA.SetExecuteData("targetPID", targetPID);

		int nAmount = visitorEty.svEtyDA.purchase;//NPC想要买的数量
		int currAmount = scbEtyDA.Heat;//当前商品库存数量
		// Example: purchase 25 and stock 8 give iMin = ceil(0.8) = 1 and iMax = ceil(2.5) + 1 = 4,
		// so the integer Range yields 1 to 3.
		int iMin = Mathf.CeilToInt(Mathf.Min(nAmount, currAmount) * 0.1f);
		int iMax = Mathf.CeilToInt(Mathf.Max(nAmount, currAmount) * 0.1f) + 1;

		int wantCount = UnityEngine.Random.Range(iMin, iMax);
		visitorEty.svEtyDA.SetExecuteData("wantCount", wantCount);
		visitorEty.svEtyDA.DispatcherStateUpdate();
		fun = MoveToCaseBox;
		// Subscribed last; ExitBehavior is where it is removed.
		scbEtyDA.OnPropsChange.AddListener(OnPropsChangeHandle);
	}

	private void OnPropsChangeHandle(EventData e) {
		visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
	}

	private void MoveToCaseBox() {
		//判断是否为当前层
		if(visitorEty.svEtyDA.layerIndex != scbEtyDA.GetCaseLayer() || visitorEty.svEtyDA.floorIndex != scbEtyDA.floorIndex) {
			fun = MoveToCasePropsLayer;
			return;
		}
		// A random offset of up to 30 either way spreads visitors along the shelf.
		float posX = visitorEty.GetPropsPosX(scbEtyDA) + UnityEngine.Random.Range(-30f, 30f);
		MoveToPos(posX, MoveToCasePropsCallBack);
	}

	private void MoveToCasePropsLayer() {
		visitorEty.ShowTalk(10);
		MoveToBackstage(MoveToCasePropsLayerCallBack);
	}

	private void MoveToCasePropsLayerCallBack() {
		visitorEty.ChangeLayer(scbEtyDA.floorIndex, scbEtyDA.GetCaseLayer());
		float posX = visitorEty.GetPropsPosX(scbEtyDA) + UnityEngine.Random.Range(-30f, 30f);
		MoveToPos(posX, MoveToCasePropsCallBack);
	}

	private void MoveToCasePropsCallBack() {
		//库存 为 0，则更换需求
		if (scbEtyDA.itemUI == null || !scbEtyDA.HasProps()) {
			visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
		}
		else {
			try {
				//全局控制器
				GameManager main = GameManager.GetInstance();
				//访客数据
				StoreVisitorEntityData data = visitorEty.svEtyDA;
				//商品数据
				StorePropsInfoData propsData = scbEtyDA.spiDA;
				//金钱飘气泡提示
				Dictionary<string, int> tipsDic = new Dictionary<string, int>();
				int haveCount = 0;
				int praise = 0;
				float fTipsTime = 0;
				int iTargetPID = data.GetExecuteData<int>("targetPID");
				// 其实可购买量
				int wantCount = data.GetExecuteData<int>("wantCount");
				//增加传入变量
				data.SetExecuteData("scbEtyDA", scbEtyDA);
				// Seeds feedBackValue with 0 and buyCount with wantCount; ExecuteShoppingFun may
				// change them, and they are read back only when it returns true.
				data.SetExecuteData("feedBackValue", praise);
				data.SetExecuteData("buyCount", wantCount);
				// 具体购买量
				if (data.ExecuteShoppingFun()) {
					data.TryGetExecuteData<int>("feedBackValue", out praise);
					data.TryGetExecuteData<int>("buyCount", out wantCount);
				}
				// Buys the lesser of want and case count; want 3 with 2 in the case buys 2, which
				// later counts as a shortage.
				haveCount = Mathf.Min(wantCount, propsData.caseCount);
				if (haveCount > 0) {
					// A product ID already in the basket is not bought again; the visitor goes
					// back to findNeed.
					if (visitorEty.svEtyDA.shoppingDic.ContainsKey(iTargetPID)) {
						visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
						return;
					}
					visitorEty.svEtyDA.shoppingDic.Add(iTargetPID, haveCount);
					scbEtyDA.itemUI.SubProps(haveCount);
					tipsDic.Add(propsData.pVO.icon, haveCount);
					// Each unit bought adds 0.3 seconds of tip time.
					fTipsTime += 0.3f * haveCount;
				}
				//满意度
				int iTextType = -1;
				//CC反馈
				praise = scbEtyDA.CCFeedBack[visitorEty.visitorType] + praise;
				if (praise > 0) {
					var feedbackData = FeedbackManager.GetInstance().Add商品满意Feedback(visitorEty.svEtyDA.sviDA.vVO.icon, visitorEty.svEtyDA.floorIndex, praise);
					if (feedbackData != null) {
						visitorEty.svEtyDA.feedbackList.Add(feedbackData);
					}
				}
				if (wantCount > haveCount) {
					//缺货
					if(!scbEtyDA.CCHasFeedBackSafe || UnityEngine.Random.Range(0,100) >= 50){
						if (!data.HasVisitorEffect(StoreEffectType.顾客_购物时机_购物时不会产生差评)) {
							var feedbackData = FeedbackManager.GetInstance().Add购物数量Feedback(visitorEty.svEtyDA.sviDA.vVO.icon, visitorEty.svEtyDA.floorIndex);
							if (feedbackData != null) {
								visitorEty.svEtyDA.feedbackList.Add(feedbackData);
								iTextType = 15;
								praise += feedbackData.score;
							}
						}
					}
					
				}
				//评价对话
				if (iTextType == -1) {
					if (scbEtyDA.TopAudienceType == visitorEty.visitorType) {
						iTextType = 11;
					}
					else {
						iTextType = 12;
					}
				}
				//金钱
				if (data.TryGetExecuteData<int>("money", out int money)) {
					tipsDic.Add("addMoney", money);
					main.AddStoreCurrency(StoreCurrencyType.金钱, money);
					data.RemoveExecuteData("money");
					fTipsTime += 0.3f;
				}
				//铜钱
				if(data.TryGetExecuteData<int>("coin", out int coin)) {
					tipsDic.Add("addCoin", coin);
					main.AddStoreCurrency(StoreCurrencyType.铜钱, coin);
					data.RemoveExecuteData("coin");
					fTipsTime += 0.3f;
				}
				//好评
				if (praise != 0) {
					tipsDic.Add("addPraise", praise);
					data.RemoveExecuteData("addPraise");
					fTipsTime += 0.3f;
				}
				if (tipsDic.Count > 0) {
					GameRunner.CurrMainRunner.StartCoroutine(FlyTips(tipsDic));
				}
				if (iTextType != -1) {
					visitorEty.ShowTalk(iTextType);
				}
				fun = Wait;
				// Example: two units (0.6) plus money (0.3) and praise (0.3) wait 1.2 + 0.5 = 1.7
				// seconds.
				waitTime = fTipsTime + 0.5f;
			}
			catch (Exception e){
				// Any exception is logged and the visitor falls back to findNeed.
				OCLog.UploadErrorLog("MoveToCasePropsCallBack : " + e.ToString());
				visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
			}
		}
	}

	private void Wait() {
		waitTime -= Time.deltaTime;
		if(waitTime <= 0) {
			visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
		}
	}
}
