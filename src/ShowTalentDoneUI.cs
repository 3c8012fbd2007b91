/*
 * Shows a blocking panel that announces a finished talent. The static ShowShowTalentDoneUI asks
 * UIManager to open the panel on the black-screen layer and then fills it through the Instance
 * captured in InitUI, so InitUI must have run by the time ShowUI returns. Of three prebuilt talent
 * item views, RenderPanel shows only the one that matches the talent's type. Opening plays a sound
 * and sends PAUSE_GAME, and closing sends PLAY_GAME. Pressing confirm hides the panel and fires
 * OnComplete for any subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShowTalentDoneUI : BaseCustomUI
{
	private static ShowTalentDoneUI Instance;

	/// <summary>
	/// Created lazily by OnComplete. It stays null until something reads that property, and until
	/// then the confirm handler skips dispatching.
	/// </summary>
	private static EventDispatcher<EventData> onCompleteDispatcher;

	public const string UIName = "ShowTalentDoneUI";

	Text txt_title;
	Text txt;
	Button btn_confirm;
	Text txt_name;
	TalentItemUI infoItem1;
	TalentItemUI infoItem2;
	TalentItemUI infoItem3;
	Text txt_content;

	public static void ShowShowTalentDoneUI(TalentVO tVO)
	{
		BaseSingle<UIManager>.GetInstance().ShowUI(ShowTalentDoneUI.UIName, UITools.BlackScreenLayer);
		Instance.RenderPanel(tVO);
	}

	public static EventDispatcher<EventData> OnComplete
	{
		get
		{
			if (ShowTalentDoneUI.onCompleteDispatcher == null)
			{
				ShowTalentDoneUI.onCompleteDispatcher = new EventDispatcher<EventData>();
			}
			return ShowTalentDoneUI.onCompleteDispatcher;
		}
	}

	public ShowTalentDoneUI(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();
		RectTransform panel = GetComponentByChild<RectTransform>("panel");
		txt_title = panel.Find("txt_title").GetComponent<Text>();
		btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");

		RectTransform img_bg = panel.GetComponentByChild<RectTransform>("img_bg");
		txt_name = img_bg.Find("img_name").Find("txt_name").GetComponent<Text>();

		// There is one view per talent type, numbered 1 to 3. All three take the anchored position
		// of the TalentItemCon placeholder, which is destroyed once they are placed, and
		// RenderPanel keeps only one of them visible.
		infoItem1 = TalentItemUI.GetNewEntity(1);
		infoItem2 = TalentItemUI.GetNewEntity(2);
		infoItem3 = TalentItemUI.GetNewEntity(3);
		img_bg = img_bg.GetComponentByChild<RectTransform>("TalentItemCon");
		infoItem1.SetParent(img_bg.parent);
		infoItem2.SetParent(img_bg.parent);
		infoItem3.SetParent(img_bg.parent);
		infoItem1.transfrom.anchoredPosition = img_bg.anchoredPosition;
		infoItem2.transfrom.anchoredPosition = img_bg.anchoredPosition;
		infoItem3.transfrom.anchoredPosition = img_bg.anchoredPosition;
		UnityEngine.Object.Destroy(img_bg.gameObject);

		txt_content = panel.Find("pnl_content").Find("ani_mask").Find("txt_content").GetComponent<Text>();
		txt = panel.Find("pnl_content").Find("ani_mask").Find("txt").GetComponent<Text>();

		Instance = this;
	}

	protected override void RenderUIText()
	{
		base.RenderUIText();
		txt_title.text = configMgr.gameTextDic["20_76"];
		txt.text = configMgr.gameTextDic["20_77"];
		btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
	}

	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();
		BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_done2");
		EventData evt = new EventData("PAUSE_GAME");
		evt.SetParameter("ui", this);
		evt.Send();
		evt.CleanUp();
	}

	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();
		EventData evt = new EventData("PLAY_GAME");
		evt.SetParameter("ui", this);
		evt.Send();
		evt.CleanUp();
	}

	protected override void AddListener()
	{
		// Removing first keeps a repeated ShowUI from registering the click handler twice.
		RemoveListener();
		btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
	}

	protected override void RemoveListener()
	{
		btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
	}

	void OnBtnConfirmClickHandle()
	{
		UITools.PlayBtnClickSFX();
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		// The panel is hidden before dispatching, so OnComplete listeners run with this panel
		// already closed and receive null as event data.
		if (ShowTalentDoneUI.onCompleteDispatcher != null)
		{
			ShowTalentDoneUI.onCompleteDispatcher.Dispatcher(null);
		}
	}

	void RenderPanel(TalentVO tVO)
	{
		txt_name.text = tVO.name;
		// The name plate behind txt_name is widened to the text's preferred width plus 24 of
		// padding, e.g. a name 100 wide gives a plate 124 wide; its height is kept.
		var sizeDelta = (txt_name.rectTransform.parent as RectTransform).sizeDelta;
		sizeDelta.x = txt_name.preferredWidth + 24;
		(txt_name.rectTransform.parent as RectTransform).sizeDelta = sizeDelta;
		txt_content.text = tVO.desc;

		// Types 1 and 2 select their own view; any other value, including 0, falls through to the
		// third view.
		if (tVO.type == 1)
		{
			infoItem1.ShowUI();
			infoItem1.SetData(tVO);
			infoItem2.HideUI();
			infoItem3.HideUI();
		}
		else if (tVO.type == 2)
		{
			infoItem2.ShowUI();
			infoItem2.SetData(tVO);
			infoItem1.HideUI();
			infoItem3.HideUI();
		}
		else
		{
			infoItem3.ShowUI();
			infoItem3.SetData(tVO);
			infoItem1.HideUI();
			infoItem2.HideUI();
		}
	}
}
