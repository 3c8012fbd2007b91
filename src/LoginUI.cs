/*
 * Shows the start screen with the app version and opens "GameDataFileUI" when either of its two
 * buttons is pressed. InitUI must run before ShowUI, because ShowUI and the listener methods use
 * the buttons and text that InitUI looks up. Listeners are attached on show and detached on hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginUI : BaseCustomUI
{
	public const string UIName = "LoginUI";

	private Button btn_start;
    private Button btn;
	private Text txt_version;

	public LoginUI (GameObject _assets) : base (_assets)
	{

	}

	protected override void InitUI ()
	{
		base.InitUI ();

		btn_start = this.GetComponentByChild<Button> ("btn_start");
        btn = this.GetComponentByChild<Button>("btn");
        txt_version = this.GetComponentByChild<Text> ("txt_version");
	}

	protected override void RenderUIText ()
	{
		base.RenderUIText ();
		btn_start.transform.Find ("Text").GetComponent<Text>().text = configMgr.gameTextDic["27_1"];
	}

	public override void ShowUI ()
	{
		base.ShowUI ();
		AddListener ();

		// For example, an Application.version of "1.2" is shown as "v1.2".
		txt_version.text = "v"+Application.version;
	}

	public override void HideUI ()
	{
		base.HideUI ();
		RemoveListener ();
	}

	protected override void AddListener ()
	{
		// A UnityEvent keeps duplicate listeners, so removing first leaves exactly one handler per
		// button even if ShowUI runs twice without a HideUI in between.
		RemoveListener ();

		btn_start.onClick.AddListener (OnBtnStartClickHandle);
        btn.onClick.AddListener(OnBtnStartClickHandle);
    }

	protected override void RemoveListener ()
	{
		btn_start.onClick.RemoveListener (OnBtnStartClickHandle);
        btn.onClick.RemoveListener(OnBtnStartClickHandle);
    }

	private void OnBtnStartClickHandle()
	{
		UITools.PlayBtnClickSFX ();
		BaseSingle<UIManager> .GetInstance ().HideUI (UIName);
		BaseSingle<UIManager>.GetInstance ().ShowUI ("GameDataFileUI");


    }

}
