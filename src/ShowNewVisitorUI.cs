/*
 * Shows a modal panel for a new visitor: a pooled VisitorImageUI, a description, and a line of
 * region and type info built from a VisitorVO and text-table templates. ShowShowNewVisitorUI shows
 * the panel through UIManager and then renders through the Instance stored by InitUI. ShowUI takes
 * a VisitorImageUI entity and parents it under the visitor container. HideUI returns that entity
 * and clears the field, so RenderPanel only works while the panel is shown. Showing sends
 * PAUSE_GAME and hiding sends PLAY_GAME; the confirm button hides the panel and then dispatches
 * OnComplete.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowNewVisitorUI : BaseCustomUI
{
	//========= 静态变量 ===========

	private static ShowNewVisitorUI Instance;

	private static EventDispatcher<EventData> onCompleteDispatcher;
	//====== 布局 ========

	public const string UIName = "ShowNewVisitorUI";

	private Text txt_title;
	private Button btn_confirm;

	private Text txt_desc;
	private Transform visitorCon;
	private VisitorImageUI visitorUI;
	private Image img_pLv;
	private Text txt_info;

	//======== 静态函数 =========

	public static void ShowShowNewVisitorUI(VisitorVO vVO)
	{
		UIManager.GetInstance().ShowUI(UIName,UITools.BlackScreenLayer);

		Instance.RenderPanel(vVO);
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
	public ShowNewVisitorUI(GameObject _assets) : base(_assets)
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


		panel = panel.GetComponentByChild<RectTransform>("pnl_content");
		txt_desc = panel.GetComponentByChild<Text>("txt_desc");

		RectTransform info = panel.GetComponentByChild<RectTransform>("infoCon");
		img_pLv = info.GetComponentByChild<Image>("img_pLv");
		txt_info = info.GetComponentByChild<Text>("txt_info");

		// Container that the pooled visitor image is parented to each time the panel is shown.
		visitorCon = info.transform.Find("VisitorImageUI");

		//功能

		Instance = this;

	}
	protected override void RenderUIText()
	{
		base.RenderUIText();
		txt_title.text = configMgr.gameTextDic["20_41"];
	}
	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();

		visitorUI = VisitorImageUI.GetNewEntity();
		visitorUI.SetParent(visitorCon);
		visitorUI.transfrom.anchoredPosition = Vector2.zero;
		// Unscaled time keeps the visitor animation playing regardless of Time.timeScale while the
		// game is paused.
		visitorUI.gameObject.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;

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

		// The mode goes back to Normal before the entity returns to the pool, so its next user
		// animates in scaled time.
		visitorUI.gameObject.GetComponent<Animator>().updateMode = AnimatorUpdateMode.Normal;
		UITools.RecoveryUIEntity(visitorUI);
		visitorUI = null;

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

		UIManager.GetInstance().HideUI(UIName);

		if (onCompleteDispatcher != null)
			onCompleteDispatcher.Dispatcher(null);
	}

	private void RenderPanel(VisitorVO vVO)
	{
		// visitorUI is the entity taken in ShowUI, so this must run after ShowUI.
		visitorUI.SetImage(vVO.icon);
		// The templates carry [name] and [type] placeholders, which are filled by plain string
		// replacement.
		string str = configMgr.gameTextDic["20_42"].Replace("[name]",vVO.name);
		txt_desc.text = str;
		// The sprite name ends in the purchase level, so level 3 loads Image/Icon/visitor_pLv3;
		// SetNativeSize then sizes the image to that sprite.
		img_pLv.sprite = Resources.Load<Sprite>("Image/Icon/visitor_pLv"+vVO.purchaseLv);
		img_pLv.SetNativeSize();
		str = configMgr.gameTextDic["20_43"].Replace("[name]",vVO.RegionName);
		str = str.Replace("[type]",vVO.VisitorTypeName);
		txt_info.text = str;
	}
}
