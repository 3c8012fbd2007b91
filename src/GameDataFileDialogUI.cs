/*
 * Shows a single reusable modal with a title, a message and two labelled buttons, and reports
 * which button, or the background mask, was pressed. The static ShowDialog fills the texts through
 * the Instance captured in InitUI. Each press plays the click sound, hides the modal and then
 * raises OnResult with a ResultType under the key "res".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GameDataFileDialogUI : BaseUI
{
	/// <summary>
	/// Set only in InitUI, so ShowDialog depends on UIManager.ShowUI having initialized this UI
	/// before it writes the texts.
	/// </summary>
	private static GameDataFileDialogUI Instance;

	private static EventDispatcher<EventData> onResultDispatcher;
	public const string UIName = "GameDataFileDialogUI";
	private Button btn;
    private Text txt_title;
    private Text txt_info;
	private Button btn_confirm;
	private Button btn_cancel;

	public Text txt_confirm;
	public Text txt_cancel;

	public static void ShowDialog(string title, string info, string confirmStr, string cancelStr, bool cancelActive)
	{
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.txt_title.text = title;
        Instance.txt_info.text = info;
        Instance.txt_confirm.text = confirmStr;
        Instance.txt_cancel.text = cancelStr;
        // cancelActive only toggles interactable, so the cancel button stays visible either way.
        Instance.btn_cancel.interactable = cancelActive;
	}

	public static EventDispatcher<EventData> OnResult
	{
		get
		{
			if (onResultDispatcher == null)
			{
				onResultDispatcher = new EventDispatcher<EventData>();
			}
			return onResultDispatcher;
		}
	}

	public GameDataFileDialogUI(GameObject _assets) : base(_assets)
	{
	}

	#region 继承方法 Override Method
	protected override void InitUI()
	{
		base.InitUI();

		btn = transfrom.Find("UI_mask").GetComponent<Button>();

        Transform panel = base.GetComponentByChild<Transform>("panel");
        btn_confirm = UIUtility.GetComponentByChild<Button>(panel, "btn_confirm");
        btn_cancel = UIUtility.GetComponentByChild<Button>(panel, "btn_cancel");
        txt_title = UIUtility.GetComponentByChild<Text>(panel, "txt_title");
        txt_info = UIUtility.GetComponentByChild<Text>(panel, "txt_info");
        txt_confirm = UIUtility.GetComponentByChild<Text>(btn_confirm.transform, "Text");
        txt_cancel = UIUtility.GetComponentByChild<Text>(btn_cancel.transform, "Text");

		Instance = this;
	}

	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();
	}

	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();
	}

	protected override void AddListener()
	{
		RemoveListener();
		btn.onClick.AddListener(OnBtnClickHanld);
		btn_confirm.onClick.AddListener(OnConfirmClcik);
		btn_cancel.onClick.AddListener(OnCancelClcik);
	}

	protected override void RemoveListener()
	{
		btn.onClick.RemoveListener(OnBtnClickHanld);
		btn_confirm.onClick.RemoveListener(OnConfirmClcik);
		btn_cancel.onClick.RemoveListener(OnCancelClcik);
	}
	#endregion

	/// <summary>
	/// A press on the background mask counts as Close, which is distinct from both buttons.
	/// </summary>
	private void OnBtnClickHanld()
	{
        UITools.PlayBtnClickSFX();
        Callback(ResultType.Close);
	}

	private void OnConfirmClcik()
	{
        UITools.PlayBtnClickSFX();
		Callback(ResultType.Confirm);
	}

	private void OnCancelClcik()
	{
        UITools.PlayBtnClickSFX();
		Callback(ResultType.Cancel);
	}

	private void Callback(ResultType res)
	{
		// The modal is hidden before dispatch, so a result listener can call ShowDialog again to
		// chain the next question, as the delete confirmations do. The dispatcher keeps its
		// listeners; each subscriber removes them itself when its result arrives.
		BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		if (onResultDispatcher != null)
		{
			EventData eventData = new EventData();
			eventData.SetParameter("res", res);
			onResultDispatcher.Dispatcher(eventData);
			eventData.CleanUp();
		}
	}
}
