/*
 * Two timed popups on the pop layer, one for a failed task and one for a succeeded task with a
 * reward line. Neither has a button. ShowUI starts a coroutine on GameRunner.CurrMainRunner that
 * waits 1.6 seconds of real time, then hides the popup and fires that class's OnConfirm dispatcher
 * if it has been created. ShowReward sets the reward text right after asking UIManager to open the
 * popup, relying on Instance being assigned in InitUI by then.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShowTaskFail : BaseCustomUI
{
	private static ShowTaskFail Instance;

	/// <summary>
	/// Lazily created by OnConfirm; while it is null, Runner closes the popup without dispatching.
	/// </summary>
	private static EventDispatcher<EventData> onConfirmDispatcher;

	public const string UIName = "ShowTaskFail";

	Text txt_1;
	Text txt_2;
	Text txt_3;
	Text txt_4;
	public static void ShowShowTaskFail()
	{
		BaseSingle<UIManager>.GetInstance().ShowUI(ShowTaskFail.UIName, UITools.PopLayer);
	}

	public static EventDispatcher<EventData> OnConfirm
	{
		get
		{
			if (ShowTaskFail.onConfirmDispatcher == null)
			{
				ShowTaskFail.onConfirmDispatcher = new EventDispatcher<EventData>();
			}
			return ShowTaskFail.onConfirmDispatcher;
		}
	}

	public ShowTaskFail(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();
		var txtCon = transfrom.Find("bg").Find("txtCon");
		txt_1 = txtCon.Find("txt1").GetComponent<Text>();
		txt_2 = txtCon.Find("txt2").GetComponent<Text>();
		txt_3 = txtCon.Find("txt3").GetComponent<Text>();
		txt_4 = txtCon.Find("txt4").GetComponent<Text>();

		Instance = this;
	}

	protected override void RenderUIText()
	{
		base.RenderUIText();
		txt_1.text = configMgr.gameTextDic["20_78"];
		txt_2.text = configMgr.gameTextDic["20_79"];
		txt_3.text = configMgr.gameTextDic["20_80"];
		txt_4.text = configMgr.gameTextDic["20_81"];
	}

	public override void ShowUI()
	{
		base.ShowUI();
		// Each call starts its own timer, so showing the popup again within 1.6 seconds leads to a
		// second hide and a second dispatch.
		GameRunner.CurrMainRunner.StartCoroutine(Runner());
	}

	public override void HideUI()
	{
		base.HideUI();
	}

	IEnumerator Runner()
	{
		// WaitForSecondsRealtime ignores Time.timeScale, so a paused or slowed game does not delay
		// the close.
		yield return new WaitForSecondsRealtime(1.6f);
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		if (ShowTaskFail.onConfirmDispatcher != null)
		{
			ShowTaskFail.onConfirmDispatcher.Dispatcher(null);
		}
	}
}

public class ShowTaskSuccess : BaseCustomUI
{
	private static ShowTaskSuccess Instance;

	private static EventDispatcher<EventData> onConfirmDispatcher;

	public const string UIName = "ShowTaskSuccess";

	Text txt_title;
	Text txt;
	public static void ShowReward(string str)
	{
		BaseSingle<UIManager>.GetInstance().ShowUI(ShowTaskSuccess.UIName, UITools.PopLayer);
		Instance.SetReward(str);
	}

	public static EventDispatcher<EventData> OnConfirm
	{
		get
		{
			if (ShowTaskSuccess.onConfirmDispatcher == null)
			{
				ShowTaskSuccess.onConfirmDispatcher = new EventDispatcher<EventData>();
			}
			return ShowTaskSuccess.onConfirmDispatcher;
		}
	}

	public ShowTaskSuccess(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();
		RectTransform bg = GetComponentByChild<RectTransform>("bg");
		txt_title = bg.Find("txt_title").GetComponent<Text>();
		RectTransform dict = bg.GetComponentByChild<RectTransform>("dict");
		txt = dict.GetComponentByChild<Text>("txt1");

		Instance = this;
	}

	protected override void RenderUIText()
	{
		base.RenderUIText();
		txt_title.text = configMgr.gameTextDic["12_24"];
	}

	public override void ShowUI()
	{
		base.ShowUI();
		GameRunner.CurrMainRunner.StartCoroutine(Runner());
	}

	public override void HideUI()
	{
		base.HideUI();
	}

	void SetReward(string str)
	{
		txt.text = str;
		// The text box's width is set to the preferred width of the new string, and its height is
		// kept.
		var sd = txt.rectTransform.sizeDelta;
		sd.x = txt.preferredWidth;
		txt.rectTransform.sizeDelta = sd;
	}

	IEnumerator Runner()
	{
		yield return new WaitForSecondsRealtime(1.6f);
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		if (ShowTaskSuccess.onConfirmDispatcher != null)
		{
			ShowTaskSuccess.onConfirmDispatcher.Dispatcher(null);
		}
	}
}
