/*
 * Sends a visitor to an inside case drawn at random from its visitCaseDic and removed from it,
 * going backstage to change floor or layer when needed. The visit starts only if the case is an
 * activity of the same function type and EnterCase accepts the visitor; the visitor UI is then
 * hidden for the visit time. When that time runs out, the case's results in execute data become
 * currency, praise tips and extra purchase, and Wait lets the tips fly before the visitor returns
 * to findNeed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SVVisitCaseBehavior : BaseStoreVisitorBehavior {
	private StoreInsideCaseEntityData sicEtyDA;
	/// <summary>
	/// Set while heading to or inside a case; ExitBehavior uses it to restore the UI and leave the
	/// case.
	/// </summary>
	private SCBaseVisitCaseFunctionData visitCase;
	private float visitTime;

	//构造方法
	public SVVisitCaseBehavior() {
		type = StoreVisitorBehaviorType.visitCase;
}

	public override void EnterBehavior(StoreVisitorEntity _visitorEty) {
		base.EnterBehavior(_visitorEty);
		fun = FindCase;
	}
	public override void ExitBehavior() {
		sicEtyDA = null;
		if (visitCase != null) {
			visitorEty.assets.ShowUI();
			visitCase.ExitCase(visitorEty);
			visitCase = null;
		}
		base.ExitBehavior();
}

	private void FindCase() {
		// An empty dictionary sends the visitor straight back to findNeed.
		if(visitorEty.svEtyDA.visitCaseDic.Count <= 0) {
			visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
			return;
		}
		// Keys are copied to a list so one can be picked by random index.
		List<StoreInsideCaseEntityData> keyList = new List<StoreInsideCaseEntityData>(visitorEty.svEtyDA.visitCaseDic.Keys);
		sicEtyDA = keyList[UnityEngine.Random.Range(0, keyList.Count)];
		visitorEty.svEtyDA.visitCaseDic.Remove(sicEtyDA);
		if(sicEtyDA.IsVisitCase)
		{
			visitCase = sicEtyDA.function as SCBaseVisitCaseFunctionData;
			if (visitorEty.svEtyDA.layerIndex != sicEtyDA.GetCaseLayer() || visitorEty.svEtyDA.floorIndex != sicEtyDA.floorIndex) {
				MoveToBackstage(MoveToCaseLayerCallBack);
				return;
			}
			float posX = visitorEty.GetCasePosX(sicEtyDA.caseIndex);
			MoveToPos(posX, MoveToCaseCallBack);
		}
		else {
			visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
		}
	}

	private void MoveToCaseLayerCallBack() {
		visitorEty.ChangeLayer(sicEtyDA.floorIndex, sicEtyDA.GetCaseLayer());
		float posX = visitorEty.GetCasePosX(sicEtyDA.caseIndex);
		MoveToPos(posX, MoveToCaseCallBack);
	}

	private void MoveToCaseCallBack() {
		//服务台的活动，不移动
		if(sicEtyDA.IsActivity && 
			sicEtyDA.GetCaseFunctionType() == visitCase.SCType) {
			// The function is read again on arrival, after the type check against the one taken
			// before the walk.
			visitCase = sicEtyDA.function as SCBaseVisitCaseFunctionData;
			// If EnterCase refuses, the visitor does not enter and goes back to findNeed.
			if (visitCase.EnterCase(visitorEty)) {
				fun = VisitCase;
				visitTime = visitCase.GetVisitTime();
				visitorEty.assets.HideUI();
			}
			else {
				visitCase = null;
				visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
			}
		}
		else {
			visitCase = null;
			visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
		}
	}

	private void VisitCase() {
		visitTime -= Time.deltaTime;
		if(visitTime <= 0) {
			GameManager main = GameManager.GetInstance();
			StoreVisitorEntityData data = visitorEty.svEtyDA;
			visitCase.ExitCase(visitorEty);
			// The case's data reaches ExecuteVisitCaseFun through the sciDA execute key.
			data.SetExecuteData("sciDA", sicEtyDA.sciDA);
			data.ExecuteVisitCaseFun();
			// Coin sets talk 17, and feedback overrides it with 16; with neither, no talk shows.
			int iTextType = -1;
			//金钱飘气泡提示
			Dictionary<string, int> tipsDic = new Dictionary<string, int>();
			float fTipsTime = 0;
			//金钱
			if (data.TryGetExecuteData<int>("money", out int money)) {
				tipsDic.Add("addMoney", money);
				main.AddStoreCurrency(StoreCurrencyType.金钱, money);
				data.RemoveExecuteData("money");
			}
			//铜钱
			if(data.TryGetExecuteData<int>("coin", out int coin)) {
				tipsDic.Add("addCoin", coin);
				main.AddStoreCurrency(StoreCurrencyType.铜钱, coin);
				data.RemoveExecuteData("coin");
				iTextType = 17;
			}
			if (data.TryGetExecuteData<int>("feedBackValue", out int praise)) {
				tipsDic.Add("addPraise", praise);
				data.RemoveExecuteData("feedBackValue");
				iTextType = 16;
			}
			
			// 获得购买量
			if (data.TryGetExecuteData<int>("purchase", out int purchase)) {
				// The gain is added to the visitor's purchase, which SVShoppingBehavior uses to
				// size later want counts.
				data.purchase += purchase;
				data.RemoveExecuteData("purchase");
			}
			
			if(iTextType != -1) {
				visitorEty.ShowTalk(iTextType);
			}

			// Each tip adds 0.3 seconds; three entries wait 0.9 + 0.5 = 1.4 seconds.
			fTipsTime = 0.3f * tipsDic.Count;
			GameRunner.CurrMainRunner.StartCoroutine(FlyTips(tipsDic));

			visitorEty.assets.ShowUI();
			visitCase = null;
			fun = Wait;
			visitTime = fTipsTime + 0.5f;
		}
	}

	/// <summary>
	/// Does not call ExitCase; Wait then counts down whatever visitTime remains.
	/// </summary>
	public void KickOutCase() {
		visitorEty.assets.ShowUI();
		visitCase = null;
		fun = Wait;
	}

	private void Wait() {
		visitTime -= Time.deltaTime;
		if (visitTime <= 0) {
			visitorEty.ChangeBehavior(StoreVisitorBehaviorType.findNeed);
		}
	}
}
