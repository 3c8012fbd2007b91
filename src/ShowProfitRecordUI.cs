/*
 * Shows a rank-up result panel: an exp figure, then reward items that appear one by one while each
 * reward is granted through GameManager. ShowShowRankUpUI shows the panel and calls RenderPanel on
 * the Instance stored by InitUI. RenderPanel hides the button and starts the RenderReward
 * coroutine on the main runner; the coroutine turns the button back on after its last step. Items
 * come from GetItem, which reuses the itemList pool by position. HideUI hides every item so the
 * next rank-up can reuse them. Showing swaps the background music and pauses the game; hiding
 * stops that music and resumes play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowProfitRecordUI : BaseCustomUI
{
	//========= 静态变量 ===========

	private static ShowProfitRecordUI Instance;

	private static EventDispatcher<EventData> onCompleteDispatcher;
	//====== 布局 ========

	public const string UIName = "ShowProfitRecordUI";

	private Text txt_1;
	private Text txt_2;
	private Button btn;
	private Text txt_profit;
	private Transform itemCon;
	/// <summary>
	/// Grows but never shrinks; item i shows the i-th reward of the current rank-up.
	/// </summary>
	private List<ShowRankUpRewardItemUI> itemList;
	//======== 静态函数 =========

	public static void ShowShowRankUpUI(RankUpVO ruVO)
	{
		UIManager.GetInstance().ShowUI(UIName,UITools.BlackScreenLayer);

		Instance.RenderPanel(ruVO);
	}

	/// <summary>
	/// 完成
	/// </summary>
	/// <value>The on complete.</value>
	public static EventDispatcher<EventData> OnComplete
	{
		get
		{
			if (onCompleteDispatcher == null)
			{
				onCompleteDispatcher = new EventDispatcher<EventData>();
			}
			return onCompleteDispatcher;
		}
	}
	//========== 构造与析构 =================
	public ShowProfitRecordUI(GameObject _assets) : base(_assets)
	{
	}

	//============ 重载函数 =============

	protected override void InitUI()
	{
		base.InitUI();

		//容器

		RectTransform panel = GetComponentByChild<RectTransform>("panel");
		btn = panel.GetComponentByChild<Button>("btn");
		txt_2 = btn.transform.Find("txt_next").GetComponent<Text>();

		txt_profit = panel.Find("rankInfo").Find("profitTxtCon").Find("txt").Find("txt_profit").GetComponent<Text>();

		txt_1 = panel.Find("rankInfo").Find("txt").GetComponent<Text>();
		itemCon = panel.Find("scrView").Find("itemCon");
		itemList = new List<ShowRankUpRewardItemUI>();

		//功能

		Instance = this;
	}
	protected override void RenderUIText()
	{
		base.RenderUIText();
		txt_1.text = configMgr.gameTextDic["20_44"];
		txt_2.text = configMgr.gameTextDic["20_39"];
	}
	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();

		MusicManager.GetInstance().StopBacksound();
		MusicManager.GetInstance().PlayFadeBacksound("bgm_14_accomplishTheme",true);

		//暂停游戏
		EventData eData = new EventData("PAUSE_GAME");
		eData.SetParameter("ui",this);
		eData.Send();
		eData.CleanUp();
	}
	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();

		MusicManager.GetInstance().StopFadeBacksound();

		foreach(ShowRankUpRewardItemUI item in itemList)
		{
			item.HideUI();
		}

		//播放游戏
		EventData eData = new EventData("PLAY_GAME");
		eData.SetParameter("ui",this);
		eData.Send();
		eData.CleanUp();
	}

	protected override void AddListener()
	{
		RemoveListener();

		btn.onClick.AddListener(OnBtnConfirmClickHandle);
	}
	protected override void RemoveListener()
	{
		btn.onClick.RemoveListener(OnBtnConfirmClickHandle);
	}
	//===========自定义函数 ============

	/// <summary>
	/// 确定按钮点击事件
	/// </summary>
	void OnBtnConfirmClickHandle()
	{
		UITools.PlayBtnClickSFX();

		UIManager.GetInstance().HideUI(UIName);

		if (onCompleteDispatcher != null)
			onCompleteDispatcher.Dispatcher(null);
	}


	/// <summary>
	/// 渲染界面
	/// </summary>
	/// <param name="ruVO">Ru vo.</param>
	private void RenderPanel(RankUpVO ruVO)
	{
		// The button stays hidden until RenderReward ends, so the panel cannot be closed while
		// rewards are still being granted.
		btn.gameObject.SetActive(false);

		txt_profit.text = ruVO.exp+"";

		// The coroutine is started through GameRunner.CurrMainRunner rather than on this panel.
		GameRunner.CurrMainRunner.StartCoroutine(RenderReward(ruVO));
	}

	/// <summary>
	/// 渲染奖励
	/// </summary>
	/// <returns>The reward.</returns>
	/// <param name="ruVO">Ru vo.</param>
	private IEnumerator RenderReward(RankUpVO ruVO)
	{
		// Realtime waits keep the sequence moving while ShowUI has the game paused.
		yield return new WaitForSecondsRealtime(2);
		GameManager gameMgr = GameManager.GetInstance();
		int index = 0;
		// index carries on across all the lists, so every reward gets its own item. For example,
		// two currencies and one product use items 0, 1 and 2; with the later lists empty, the
		// button appears after 2 + 3 × 0.3 = 2.9 seconds.
		foreach(StoreCurrencyData d in ruVO.currencyList)
		{
			this.GetItem(index).SetData(d);
			gameMgr.AddStoreCurrency(d);
			index++;
			yield return new WaitForSecondsRealtime(0.3f);
		}
		// Outside story mode, only currencies are shown and granted.
		if(gameMgr.GameMode == GameModeType.StoryMode)
		{
			foreach(StoreProductData d in ruVO.rewardList)
			{
				this.GetItem(index).SetData(d);
				gameMgr.AddStoreProduct(d);
				index++;
				yield return new WaitForSecondsRealtime(0.3f);
			}
			// Case unlocks are skipped once the passGuide game pref exists.
			if(!gameMgr.HasGamePrefs("passGuide"))
			{
				foreach(int caseID in ruVO.caseUnlock)
				{
					this.GetItem(index).SetUnlockCase(caseID);
					gameMgr.AddNewSellCase(caseID);
					index++;
					yield return new WaitForSecondsRealtime(0.3f);
				}
			}
			foreach(int id in ruVO.supplierUnlock)
			{
				this.GetItem(index).SetUnlockSupplier(id);
				gameMgr.OpenNewSupplier(id);
				index++;
				yield return new WaitForSecondsRealtime(0.3f);
			}
			// A value of -1 means there is no scene to open.
			if(ruVO.sceneUnlock != -1)
			{
				gameMgr.OpenSceneList.Add(ruVO.sceneUnlock);
			}
			// Scene NPC additions and removals are applied without any item or delay.
			foreach(int id in ruVO.sceneNpcUnlock)
			{
				SceneManager.GetInstance().AddSceneNpc(id);
			}
			foreach(int id in ruVO.removeSceneNpc)
			{
				SceneManager.GetInstance().RemoveSceneNpc(id);
			}
		}
		btn.gameObject.SetActive(true);
	}
	/// <summary>
	/// 获取item
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="index">Index.</param>
	private ShowRankUpRewardItemUI GetItem(int index)
	{
		ShowRankUpRewardItemUI item;
		// Existing items are shown again; new ones are taken from the UI pool, parented to itemCon
		// and given unit scale.
		if(index < itemList.Count)
		{
			item = itemList[index];
			item.ShowUI();
		}
		else
		{
			item = UITools.GetUIEntity<ShowRankUpRewardItemUI>("ShowRankUpRewardItemUI");
			item.SetParent(itemCon);
			item.transfrom.localScale = Vector3.one;
			itemList.Add(item);
		}

		return item;
	}
}
