/*
 * Loading overlay whose text cycles through trailing dots while it is shown. The static
 * ShowLoadingUI and HideLoadingUI reach the instance stored by InitUI, and each makes its
 * UIManager call from inside a GameRunner callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

class LoadUI : BaseUI
{
	private static LoadUI Instance;
	public const string UIName = "LoadUI";

	private Text txt_title;

	private string loadStr;
	private GameRunner runner;
	public static void ShowLoadingUI(String info)
	{
		new GameRunner(t =>
		{
			BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
			Instance.SetLoadUIText(info);
		}, 0).Start();
		
	}

	public static void HideLoadingUI()
	{
		new GameRunner(t =>
		{
			BaseSingle<UIManager>.GetInstance().HideUI(UIName);
		}, 0).Start();
	}

	public LoadUI(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();

		txt_title = GetComponentByChild<Text>("txt_title");

		// Drives RunnerHandle for the dot cycle; it is started in ShowUI and stopped in HideUI.
		runner = new GameRunner(RunnerHandle, 0, 0.5f);

		Instance = this;
	}

	public void SetLoadUIText(string info)
	{
		loadStr = info;
		txt_title.text = info;
	}

	private void RunnerHandle(float t)
	{
		// For loadStr "Wait" the text cycles Wait, Wait., Wait.., Wait..., then back to Wait.
		// SetLoadUIText restarts the cycle.
		if (txt_title.text == loadStr + "...")
		{
			txt_title.text = loadStr;
		}
		else
		{
			txt_title.text += ".";
		}
	}

	public override void ShowUI()
	{
		base.ShowUI();
		runner.Start();
	}

	public override void HideUI()
	{
		base.HideUI();
		runner.Stop();
	}
}
