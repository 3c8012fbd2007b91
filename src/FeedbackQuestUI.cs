/*
 * Lists every store visitor that currently has a task as a reusable row, and turns a row's play
 * request into a mini game whose result either grants a reward or shows a failure popup.
 * RenderData rebuilds the rows and sets questCount. The listener installed when a row is created
 * picks the mini game, and its completion handler updates questCount, hides the row and raises
 * OnQuestChange so the owner can refresh its counter. Rewards are chosen from the visitor's
 * purchase level and region, then announced through queued popups that each continue only after
 * the player confirms.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class FeedbackQuestUI : BaseCustomUI {

	/// <summary>
	/// Created lazily by OnQuestChange; raised with null after each successful task.
	/// </summary>
	private EventDispatcher<EventData> onQuestChangeDispatcher;
	public EventDispatcher<EventData> OnQuestChange
	{
		get {
			if (onQuestChangeDispatcher == null)
			{
				onQuestChangeDispatcher = new EventDispatcher<EventData>();
			}
			return onQuestChangeDispatcher;
		}
	}

	private ScrollRect scr;
	private RectTransform itemCon;
	private Text txt_1;
	private Text txt_tips2;

	/// <summary>
	/// Row pool that only grows; rows beyond the current quest count are hidden rather than
	/// destroyed.
	/// </summary>
	private List<FeedbackQuestItemUI> itemList;

	/// <summary>
	/// Number of visible quest rows; set by RenderData, decremented on each success, and read by
	/// the owner for its badge.
	/// </summary>
	public int questCount = 0;

	public FeedbackQuestUI(GameObject _assets) : base(_assets){

	}

	protected override void InitUI(){
		base.InitUI();

		txt_1 = GetComponentByChild<Text>("txt1");
		txt_tips2 = GetComponentByChild<Text>("txt_tips2");
	
		scr = GetComponentByChild<ScrollRect>("scrView");
		itemCon = UIUtility.GetComponentByChild<RectTransform>(scr.transform, "itemCon");

		itemList = new List<FeedbackQuestItemUI>();

	}

	protected override void RenderUIText(){
		base.RenderUIText();

		txt_1.text = configMgr.gameTextDic["12_22"];
		txt_tips2.text = configMgr.gameTextDic["12_23"];
	}

	/// <summary>
	/// Walks the visitor dictionary in its enumeration order, filling rows 0, 1, 2 and so on for
	/// each visitor with a task. For example, with 3 pooled rows and 2 tasks, rows 0 and 1 get data
	/// and row 2 is hidden.
	/// </summary>
	public void RenderData(){
		Dictionary<int, StoreVisitorInfoData> dic = BaseSingle<GameManager>.GetInstance().GetStoreVisitorInfoDic();
		FeedbackQuestItemUI item;
		int index = 0;
		questCount = 0;
		foreach(StoreVisitorInfoData sviDA in dic.Values){
			if(sviDA.HasTask()){
				// New rows are only created here, so AddItemListener runs once per row and
				// listeners never stack on reused rows.
				if(index >= itemList.Count){
					item = FeedbackQuestItemUI.GetNewEntity();
					item.SetParent(itemCon);
					itemList.Add(item);
					AddItemListener(item);
				}else{
					item = itemList[index];
				}
				// Shown before SetData so that a row hidden by an earlier pass becomes visible
				// again.
				item.ShowUI();
				item.SetData(sviDA);
				index++;
			}
		}
		questCount = index;
		for(int i=index;i<itemList.Count;i++){
			itemList[i].HideUI();
		}

		// The empty-state tip is shown only when no visitor has a task.
		if(index == 0){
			txt_tips2.gameObject.SetActive(true);
		}else{
			txt_tips2.gameObject.SetActive(false);
		}

		// Resets scrolling to the top of the list.
		scr.verticalNormalizedPosition = 1f;
	}

	/// <summary>
	/// Reads itemUI.sviDA when the play request fires rather than when the listener is added, so a
	/// reused row plays the visitor it currently shows.
	/// </summary>
	private void AddItemListener(FeedbackQuestItemUI itemUI){
		itemUI.onStartPlay.AddListener((e)=>{
			StoreVisitorInfoData sviDA = itemUI.sviDA;

			BaseMiniGameUI gameUI = GetMiniGame(sviDA);
			gameUI.OnComplete.AddListener((resEda)=>{
				// Re-activates this panel once the mini game reports its result.
				gameObject.SetActive(true);
				
				if(resEda.res == ResultType.Success){
					sviDA.IsFinsh = true;
					TaskSuccess(sviDA);
					itemUI.HideUI();
					// Keeps the count in step with the visible rows, so the owner's badge and the
					// empty tip stay right without a full RenderData.
					questCount--;
					onQuestChangeDispatcher.Dispatcher(null);
					if(questCount<=0){
						txt_tips2.gameObject.SetActive(true);
					}else{
						txt_tips2.gameObject.SetActive(false);
					}
				}else{
					// A failed game leaves the row and the count as they are, so the row stays
					// available.
					TaskFail(sviDA);
				}
			});
			gameUI.StartGame();
		});
	}

	//奖励及展示
	private void TaskSuccess(StoreVisitorInfoData sviDA){
		// The reward is added to the store before any popup appears; the two popups that follow
		// only announce it.
		StoreProductData spDA = GetTaskReward(sviDA);
		BaseSingle<GameManager>.GetInstance().AddStoreProduct(spDA);
		// Each buffered event receives a continuation, fun, which it calls after the player
		// confirms. The first event shows the reward name and the second shows the new-item
		// effect.
		new GameFunctionBufferEventData(){
			buffFun = (fun)=>{
				GameRunner.AddMainThreadRunner(()=>{
					ShowTaskSuccess.ShowReward(spDA.ProductName);
					ShowTaskSuccess.OnConfirm.AddListener((e)=>{
						// Clearing all confirm listeners before continuing stops this handler from
						// firing again for a later popup.
						ShowTaskSuccess.OnConfirm.RemoveAllListener();
						fun();
					});
				});
			},
			buffName = "FeedbackQuestUI line:158"
		}.Send();

		
		new GameFunctionBufferEventData(){
			buffFun = (fun)=>{
				GameRunner.AddMainThreadRunner(()=>{
					// Case rewards use the case-specific display, cast to CaseVO; every other type
					// goes through the generic product display.
					if(spDA.type == StoreProductType.设施case){
						ShowTipEffUI.ShowNewCase(spDA.ProductVO as CaseVO,1);
					}else{
						ShowTipEffUI.ShowNewProduct(spDA.ProductVO,1);
					}
					
					ShowTipEffUI.OnConfirm.AddListener((e)=>{
						ShowTipEffUI.OnConfirm.RemoveAllListener();
						fun();
					});
				});
			},
			buffName = "FeedbackQuestUI line:210"
		}.Send();
	}

	/// <summary>
	/// At purchase level 3 or more, regions other than 1 first try a random finance card. If the
	/// manager returns -1, or the region is 1, a level-3 case is given instead. Below level 3,
	/// regions 1 to 4 pick a case, textbook, idea or blueprint at the visitor's own level; for
	/// example, purchaseLv 2 in region 2 gives a level-2 textbook. Any other region leaves type and
	/// productID at their defaults.
	/// </summary>
	private StoreProductData GetTaskReward(StoreVisitorInfoData sviDA){
		StoreProductData spDA = new StoreProductData();
		if(sviDA.vVO.purchaseLv >= 3){
			//高级
			if(sviDA.vVO.region != 1){
				int fCardID = BaseSingle<OfficeFinanceExecuteManager>.GetInstance().GetRandomFinanceCard();
				if(fCardID != -1){
					spDA.type = StoreProductType.财务卡financeCard;
					spDA.productID = fCardID;
					// This path returns before count is assigned below.
					return spDA;
				}
			}
			
			spDA.type = StoreProductType.设施case;
			spDA.productID = GetRandomCase(3).id;
			
		}else{

			if(sviDA.vVO.region == 1){
				spDA.type = StoreProductType.设施case;
				spDA.productID = GetRandomCase(sviDA.vVO.purchaseLv).id;
			}else if(sviDA.vVO.region == 2){
				spDA.type = StoreProductType.教材textbook;
				spDA.productID = GetRandomTextbook(sviDA.vVO.purchaseLv).id;
			}else if(sviDA.vVO.region == 3){
				spDA.type = StoreProductType.创意idea;
				spDA.productID = GetIdea(sviDA.vVO.purchaseLv).id;
			}else if(sviDA.vVO.region == 4){
				spDA.type = StoreProductType.设计图blueprint;
				spDA.productID = GetCaseBlueprint(sviDA.vVO.purchaseLv).id;
			}
			
		}
		spDA.count = 1;
		return spDA;
	}

	/// <summary>
	/// Picks entries at random from a copy of the config values and removes each non-matching pick.
	/// It therefore stops after at most one try per entry, and returns null if no entry has the
	/// requested level.
	/// </summary>
	private CaseVO GetRandomCase(int level){
		List<CaseVO> voList = new List<CaseVO>(configMgr.caseDic.Values);
		while(voList.Count>0){
			CaseVO vo = voList[Random.Range(0,voList.Count)];
			if(vo.level == level){
				return vo;
			}
			voList.Remove(vo);
		}
		return null;
	}
	/// <summary>
	/// Same random search as GetRandomCase, over textbooks.
	/// </summary>
	private TextbookVO GetRandomTextbook(int level){
		List<TextbookVO> voList = new List<TextbookVO>(configMgr.textbookDic.Values);
		while(voList.Count>0){
			TextbookVO vo = voList[Random.Range(0,voList.Count)];
			if(vo.level == level){
				return vo;
			}
			voList.Remove(vo);
		}
		return null;
	}
	/// <summary>
	/// Same random search, over ideas.
	/// </summary>
	private IdeaVO GetIdea(int level){
		List<IdeaVO> voList = new List<IdeaVO>(configMgr.ideaDic.Values);
		while(voList.Count>0){
			IdeaVO vo = voList[Random.Range(0,voList.Count)];
			if(vo.level == level){
				return vo;
			}
			voList.Remove(vo);
		}
		return null;
	}
	/// <summary>
	/// Same random search, over case blueprints.
	/// </summary>
	private CaseBlueprintVO GetCaseBlueprint(int level){
		List<CaseBlueprintVO> voList = new List<CaseBlueprintVO>(configMgr.caseBlueprintDic.Values);
		while(voList.Count>0){
			CaseBlueprintVO vo = voList[Random.Range(0,voList.Count)];
			if(vo.level == level){
				return vo;
			}
			voList.Remove(vo);
		}
		return null;
	}

	/// <summary>
	/// Queues a single failure popup that continues once confirmed.
	/// </summary>
	private void TaskFail(StoreVisitorInfoData sviDA){
		new GameFunctionBufferEventData(){
			buffFun = (fun)=>{
				ShowTaskFail.ShowShowTaskFail();
				ShowTaskFail.OnConfirm.AddListener((e)=>{
					ShowTaskFail.OnConfirm.RemoveAllListener();
					fun();
				});
			},
			buffName = "FeedbackQuestUI line:329"
		}.Send();
	}


	//-------小游戏相关------------
	private BaseMiniGameUI GetMiniGame(StoreVisitorInfoData sviDA){
		// Purchase level exactly 3 always gets MiniGameType4, whatever the visitor type. Otherwise
		// visitor types 1, 2 and 3 map to mini game types 1, 5 and 2, and any other value maps to
		// type 3.
		if(sviDA.vVO.purchaseLv == 3){
			return GetMiniGameType4(sviDA);
		}
		
		if(sviDA.vVO.type == 1){
			return GetMiniGameType1(sviDA);
		}else if(sviDA.vVO.type == 2){
			return GetMiniGameType5(sviDA);
		}else if(sviDA.vVO.type == 3){
			return GetMiniGameType2(sviDA);
		}else{
			return GetMiniGameType3(sviDA);
		}
	}

	/// <summary>
	/// Each builder gets settings for the adjusted level from GetVisitorPurchaseLv, shows the mini
	/// game, attaches visitor data where the settings accept it, and initializes the game. The
	/// caller starts the game afterwards.
	/// </summary>
	private BaseMiniGameUI GetMiniGameType1(StoreVisitorInfoData sviDA){
		MiniGameSettingData_type1 settingDA = MiniGameLevelDataUtility.GetMiniGameType1Data(GetVisitorPurchaseLv(sviDA));
		BaseMiniGameUI gameUI = BaseMiniGameUI.ShowMiniGame(MiniGameType.左右浮标);
		settingDA.npcDA = sviDA.vVO;
		gameUI.InitGame(settingDA);
		return gameUI;
	}
	private BaseMiniGameUI GetMiniGameType2(StoreVisitorInfoData sviDA){
		MiniGameSettingData_type2 settingDA = MiniGameLevelDataUtility.GetMiniGameType2Data(GetVisitorPurchaseLv(sviDA));
		BaseMiniGameUI gameUI = BaseMiniGameUI.ShowMiniGame(MiniGameType.上下浮标);
		settingDA.npcDA = sviDA.vVO;
		gameUI.InitGame(settingDA);
		return gameUI;
	}
	private BaseMiniGameUI GetMiniGameType3(StoreVisitorInfoData sviDA){
		MiniGameSettingData_type3 settingDA = MiniGameLevelDataUtility.GetMiniGameType3Data(GetVisitorPurchaseLv(sviDA));
		BaseMiniGameUI gameUI = BaseMiniGameUI.ShowMiniGame(MiniGameType.打架);
		settingDA.npcDA_right = sviDA.vVO;
		gameUI.InitGame(settingDA);
		return gameUI;
	}
	private BaseMiniGameUI GetMiniGameType4(StoreVisitorInfoData sviDA){
		MiniGameSettingData_type4 settingDA = MiniGameLevelDataUtility.GetMiniGameType4Data(GetVisitorPurchaseLv(sviDA));
		settingDA.gameType = 1;
		// This game takes the visitor's id as its target instead of the visitor data.
		settingDA.targetID = sviDA.vVO.id;
		BaseMiniGameUI gameUI = BaseMiniGameUI.ShowMiniGame(MiniGameType.打地鼠);
		gameUI.InitGame(settingDA);
		return gameUI;
	}
	private BaseMiniGameUI GetMiniGameType5(StoreVisitorInfoData sviDA){
		MiniGameSettingData_type5 settingDA = MiniGameLevelDataUtility.GetMiniGameType5Data(GetVisitorPurchaseLv(sviDA));
		BaseMiniGameUI gameUI = BaseMiniGameUI.ShowMiniGame(MiniGameType.翻牌);
		settingDA.gameType = 1;
		gameUI.InitGame(settingDA);
		return gameUI;
	}

	/// <summary>
	/// Computes the difficulty level passed to the mini game settings: one lower if either the news
	/// effect or the finance-card effect is active, and never below 1. For example, purchaseLv 3
	/// with an effect gives 2, while purchaseLv 1 with an effect gives 0, which is clamped to 1.
	/// GetMiniGame still chooses the game from the unadjusted level.
	/// </summary>
	private int GetVisitorPurchaseLv(StoreVisitorInfoData sviDA){
		//根据新闻和行政卡 影响购买等级
		int lv = sviDA.vVO.purchaseLv;

		if(BaseSingle<NewsManager>.GetInstance().Has新闻影响(StoreEffectType.新闻_顾客愿望挑战难度下降) || BaseSingle<OfficeFinanceExecuteManager>.GetInstance().Has财政卡效果(StoreEffectType.财政卡_活动_居委会合作)){
			lv--;
		}
		lv = Mathf.Max(lv,1);
		return lv;
	}
}
