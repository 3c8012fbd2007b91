/*
 * Shows a modal panel for a newly unlocked scene, filled from a SceneVO with its unlock text, its
 * name and a background sprite. The static ShowShowNewSceneUI asks UIManager to show the panel on
 * the black-screen layer. It then renders the data through the Instance stored by InitUI, so
 * InitUI must have run by that point. Showing sends a PAUSE_GAME event and hiding sends PLAY_GAME.
 * The confirm button hides the panel and then notifies anyone who subscribed through OnComplete.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowNewSceneUI : BaseCustomUI
{
	//========= 静态变量 ===========

	private static ShowNewSceneUI Instance;

	private static EventDispatcher<EventData> onCompleteDispatcher;
	//====== 布局 ========

	public const string UIName = "ShowNewSceneUI";

	private Text txt_title;
	private Button btn_confirm;
	private Text txt_content;
	private Text txt_name;
	private Image img_bg;

	//======== 静态函数 =========

	public static void ShowShowNewSceneUI(SceneVO sVO)
	{
		UIManager.GetInstance().ShowUI(UIName,UITools.BlackScreenLayer);

		Instance.RenderPanel(sVO);
	}

	/// <summary>
	/// 完成
	/// </summary>
	/// <value>The on complete.</value>
	public static EventDispatcher<EventData> OnComplete
	{
		get
		{
			// Created lazily on first read, so the click handler's null check skips dispatch when
			// nobody has asked for OnComplete.
			if (onCompleteDispatcher == null)
			{
				onCompleteDispatcher = new EventDispatcher<EventData>();
			}
			return onCompleteDispatcher;
		}
	}
	//========== 构造与析构 =================
	public ShowNewSceneUI(GameObject _assets) : base(_assets)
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
		img_bg = panel.GetComponentByChild<Image>("img_bg");

		RectTransform name = panel.GetComponentByChild<RectTransform>("name");
		txt_name = name.GetComponentByChild<Text>("txt_name");
		panel = panel.GetComponentByChild<RectTransform>("pnl_content");
		panel = panel.GetComponentByChild<RectTransform>("ani_mask");
		txt_content = panel.GetComponentByChild<Text>("txt_content");


		//资源
		GameObject.Instantiate(Resources.Load<GameObject>("UI/ani_new"), panel.transform.Find("ani_new"));

		//功能

		Instance = this;

	}
	protected override void RenderUIText()
	{
		base.RenderUIText();
		txt_title.text = configMgr.gameTextDic["20_40"];
		btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
	}
	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();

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

		//播放游戏
		EventData eData = new EventData("PLAY_GAME");
		eData.SetParameter("ui",this);
		eData.Send();
		eData.CleanUp();
	}

	protected override void AddListener()
	{
		// Removing first keeps the handler from being attached twice when ShowUI runs more than
		// once.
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

		// The panel is hidden before completion listeners run.
		UIManager.GetInstance().HideUI(UIName);

		if (onCompleteDispatcher != null)
			onCompleteDispatcher.Dispatcher(null);
	}

	private void RenderPanel(SceneVO sVO)
	{
		txt_content.text = sVO.unlockText;
		txt_name.text = sVO.name;
		(txt_name.rectTransform.parent as RectTransform).sizeDelta = new Vector2(txt_name.preferredWidth+20,40)*2;
		// The sprite is chosen by the scene's showScene value under Image/MiniScene/Show/.
		img_bg.sprite = Resources.Load<Sprite>("Image/MiniScene/Show/" + sVO.showScene);
	}
}
