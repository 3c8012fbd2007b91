/*
 * Modal message dialog opened through static ShowDialog calls that write into the single live
 * instance stored by InitUI. ShowDialog fills the title, body and button captions, stores the
 * callback, and shows either the confirm/cancel pair or the lone second confirm button. While the
 * dialog is shown its button listeners are attached and a PAUSE_GAME event is sent; hiding it
 * detaches them and sends PLAY_GAME. A click hides the dialog, plays the click sound and hands a
 * DialogUIResult to the stored callback once.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DialogUI : BaseUI
{
	/// <summary>
	/// Set in InitUI; every static ShowDialog call writes through it.
	/// </summary>
	private static DialogUI Instance;

	public const string UIName = "DialogUI";

	/** 确认按钮. */
	public Button btn_confirm;

	public Button btn_confirm2;

	/** 取消按钮. */
	public Button btn_cancel;

	/** 确认按钮文案. */
	public Text txt_confirm;

	public Text txt_confirm2;

	/** 取消按钮文案. */
	public Text txt_cancel;

	/** 标题提示文案. */
	public Text txt_title;

	/** 提示文案. */
	public Text txt_info;

	/** 回调. */
	public Action<DialogUIResult> callback;

	/// <summary>
	/// The title is the gameTextDic entry c_16, and with isShowCancel false only btn_confirm2 is
	/// shown.
	/// </summary>
	public static void ShowDialog(string info, Action<DialogUIResult> callback)
	{
		ShowDialog(BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_16"], info, callback, false, false, "", "");
	}

	public static void ShowDialog(string info)
	{
		ShowDialog(BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_16"], info, null, false, false, "", "");
	}

	public static void ShowDialog(string title, string info)
	{
		ShowDialog(title, info, null, false, false, "", "");
	}

	/// <summary>
	/// Unlike the shorter overloads, this one passes isShowCancel true, so the confirm and cancel
	/// pair is shown with the default captions.
	/// </summary>
	public static void ShowDialog(string title, string info, Action<DialogUIResult> callback)
	{
		ShowDialog(title, info, callback, true, false);
	}

	/** 展示dialog  */
	public static void ShowDialog(string title, string info, Action<DialogUIResult> callback, bool isShowCancel, bool isShowClose, string btnName1 = "", string btnName2 = "")
	{
		// An empty caption falls back to configured text: c_17 for the confirm buttons and c_18
		// for the cancel button.
		if (btnName1 == "")
		{
			btnName1 = BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_17"];
		}

		if (btnName2 == "")
		{
			btnName2 = BaseSingle<ConfigManager>.GetInstance().gameTextDic["c_18"];
		}

		// Instance is assigned only in InitUI, so the writes below rely on this call having
		// initialized the dialog first.
		BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
		Instance.txt_title.text = title;
		Instance.txt_info.text = info;
		Instance.callback = callback;
		// With isShowCancel true, btn_confirm and btn_cancel are shown; with false, btn_confirm2
		// is shown alone. Both confirm buttons get btnName1, so either layout reads the same.
		Instance.btn_confirm.gameObject.SetActive(isShowCancel);
		Instance.btn_cancel.gameObject.SetActive(isShowCancel);
		Instance.btn_confirm2.gameObject.SetActive(!isShowCancel);
		Instance.txt_confirm.text = Instance.txt_confirm2.text = btnName1;
		Instance.txt_cancel.text = btnName2;
	}


	public DialogUI(GameObject _assets) : base(_assets)
	{

	}

	protected override void InitUI()
	{
		base.InitUI();

		var panel = GetComponentByChild<Transform>("panel");
		btn_confirm = UIUtility.GetComponentByChild<Button>(panel, "btn_confirm");
		btn_confirm2 = UIUtility.GetComponentByChild<Button>(panel, "btn_confirm2");
		btn_cancel = UIUtility.GetComponentByChild<Button>(panel, "btn_cancel");
		txt_title = UIUtility.GetComponentByChild<Text>(panel, "txt_title");
		txt_info = UIUtility.GetComponentByChild<Text>(panel, "txt_info");
		txt_confirm = UIUtility.GetComponentByChild<Text>(btn_confirm.transform, "Text");
		txt_confirm2 = UIUtility.GetComponentByChild<Text>(btn_confirm2.transform, "Text");
		txt_cancel = UIUtility.GetComponentByChild<Text>(btn_cancel.transform, "Text");

		Instance = this;
	}

	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();

		EventData ed = new EventData("PAUSE_GAME");
		ed.SetParameter("ui", this);
		ed.Send();
		ed.CleanUp();
	}

	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();

		EventData ed = new EventData("PLAY_GAME");
		ed.SetParameter("ui", this);
		ed.Send();
		ed.CleanUp();
	}

	protected override void AddListener()
	{
		// Removing first keeps a repeated ShowUI from registering each handler twice.
		RemoveListener();
		btn_confirm.onClick.AddListener(OnConfirmClcik);
		btn_confirm2.onClick.AddListener(OnConfirmClcik);
		btn_cancel.onClick.AddListener(OnCancelClcik);
	}

	protected override void RemoveListener()
	{
		btn_confirm.onClick.RemoveListener(OnConfirmClcik);
		btn_confirm2.onClick.RemoveListener(OnConfirmClcik);
		btn_cancel.onClick.RemoveListener(OnCancelClcik);
	}

	/** 关闭. */
	private void OnCloseClcik()
	{
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		UITools.PlayBtnClickSFX();
		if (callback != null)
		{
			// The field is cleared before the callback runs. A callback that opens another dialog
			// therefore keeps the callback it just stored, and the old callback cannot fire a
			// second time.
			var tempCallback = callback;
			callback = null;
			tempCallback(DialogUIResult.Close);
		}
	}

	/** 取消. */
	private void OnCancelClcik()
	{
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		UITools.PlayBtnClickSFX();
		if (callback != null)
		{
			var tempCallback = callback;
			callback = null;
			tempCallback(DialogUIResult.Cancel);
		}
	}

	/** 确认. */
	private void OnConfirmClcik()
	{
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		UITools.PlayBtnClickSFX();
		if (callback != null)
		{
			// Same hand-off as in the other click handlers, reporting Confirm.
			var tempCallback = callback;
			callback = null;
			tempCallback(DialogUIResult.Confirm);
		}
	}
}


/// <summary>
/// Results passed to the ShowDialog callback; the handlers above pass Cancel, Close or Confirm, and
/// none of them passes Null.
/// </summary>
public enum DialogUIResult
{
	Null,
	Cancel,
	Close,
	Confirm
}
