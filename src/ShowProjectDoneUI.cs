/*
 * Shows a project-complete popup for the current GameProject: the client NPC's head and name, the
 * finishing talk and a rolled reward list. Unlike the other show panels, it keeps no static
 * instance. ShowUI takes a pooled NpcHeadItemUI and then renders, so each show rolls and grants a
 * fresh reward. HideUI returns the NPC entity and sends PLAY_GAME. The confirm button dispatches
 * OnComplete before hiding the panel, so listeners run while the panel is still shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowProjectDoneUI : BaseCustomUI
{
	//========= 静态变量 ===========

	private static EventDispatcher<EventData> onCompleteDispatcher;

	public const string UIName = "ShowProjectDoneUI";
	//====== 布局 ========
	private Button btn_confirm;
	private Text txt_title;
	private Text txt_1;
	private Transform npcCon;
	private NpcHeadItemUI npcUI;
	private Text txt_clientName;
	private Text txt_taskTalk;
	private Text txt_rewardContent;
	//======== 静态函数 =========

	public static void ShowShowProjectDoneUI()
	{
		UIManager.GetInstance().ShowUI(UIName,UITools.PopLayer);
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
	public ShowProjectDoneUI(GameObject _assets) : base(_assets)
	{
	}

	//============ 重载函数 =============

	protected override void InitUI()
	{
		base.InitUI();

		//容器
		RectTransform panel = GetComponentByChild<RectTransform>("panel");
		txt_title = panel.Find("txt_title").GetComponent<Text>();
		btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");

		RectTransform content = panel.GetComponentByChild<RectTransform>("pnl_content");
		txt_1 = content.Find("txt").GetComponent<Text>();
		txt_rewardContent = content.GetComponentByChild<Text>("txt_rewardContent");

		RectTransform headInfo = panel.GetComponentByChild<RectTransform>("img_bg");
		headInfo = headInfo.GetComponentByChild<RectTransform>("headInfo");
		npcCon = headInfo.transform.Find("NpcHeadItemUI");
		txt_clientName = headInfo.GetComponentByChild<Text>("txt_clientName");
		txt_taskTalk = headInfo.GetComponentByChild<Text>("txt_taskTalk");
	}
	protected override void RenderUIText()
	{
		base.RenderUIText();
		txt_title.text = configMgr.gameTextDic["20_56"];
		txt_1.text = configMgr.gameTextDic["20_57"];
		btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
	}
	public override void ShowUI()
	{
		base.ShowUI();
		// The head entity must exist before RenderPanel runs, because RenderPanel sets its data.
		npcUI = NpcHeadItemUI.GetNewEntity();
		npcUI.SetParent(npcCon);
		npcUI.transfrom.localScale = Vector3.one;
		npcUI.transfrom.anchoredPosition = Vector3.zero;

		AddListener();
		RenderPanel();

		MusicManager.GetInstance().PlayOneShotSoundEffect("sfx_done2");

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

		// The guard means a hide without a prior show does not touch the pool.
		if(npcUI != null)
		{
			UITools.RecoveryUIEntity(npcUI);
			npcUI = null;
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

		btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
	}
	protected override void RemoveListener()
	{
		btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
	}
	//===========自定义函数 ============

	/// <summary>
	/// 确定按钮点击事件
	/// </summary>
	void OnBtnConfirmClickHandle()
	{
		UITools.PlayBtnClickSFX();

		// Listeners run before the hide and its PLAY_GAME event.
		if (onCompleteDispatcher != null)
			onCompleteDispatcher.Dispatcher(null);

		UIManager.GetInstance().HideUI(UIName);
	}

	private void RenderPanel()
	{
		GameProjectData proData = GameManager.GetInstance().GameProject;
		SceneNpcVO npcVO = configMgr.GetSceneNpcVO(proData.piVO.npcID);

		npcUI.SetData(npcVO);
		txt_clientName.text = npcVO.name;

		txt_taskTalk.text = proData.piVO.finshTalk;

		// reward has the form dropListId,min^max; for example, 12,1^3 gives drop list 12 with
		// counts from 1 to 3.
		string[] sArr = proData.piVO.reward.Split(',');

		//掉落内容
		StationDropListVO sdlVO = configMgr.GetStationDropListVO(int.Parse(sArr[0]));
		sArr = sArr[1].Split('^');
		int minCount = int.Parse(sArr[0]);
		int maxCount = int.Parse(sArr[1]);
		// The roll can differ on every call. Each rolled product is also granted below, so the
		// shown text matches what was added.
		DropProductPackageData dppData = GameFormulaUtility.Get随机掉落物品(sdlVO,minCount,maxCount);
		List<StoreProductData> prodList = dppData.GetDropList();
		string txt = "";
		string perTxt = "";
		if(prodList.Count > 0)
		{
			// Walking backwards lists the drops in reverse order; each line reads name(×count)
			// followed by a space and a newline.
			for(int i = prodList.Count-1;i >= 0;i--)
			{
				StoreProductData spDA = prodList[i];
				txt += spDA.ProductName+"(×"+spDA.count+") \n";

				GameManager.GetInstance().AddStoreProductAndShowTip(spDA);
			}
			prodList.Clear();

			if(txt == "")
			{
				txt = perTxt;
			}
			else if(perTxt != "")
			{
				txt += "\n" + perTxt;
			}
		}
		// CleanUp runs even when nothing dropped; an empty drop list leaves the reward text empty.
		dppData.CleanUp();

		txt_rewardContent.text = txt;
	}

}
