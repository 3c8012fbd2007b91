/*
 * Help button that opens the help view and shows the number of unseen tips as a badge. InitUI
 * stores the built view in the static Instance so that ShowHelpTipsNew can reach it from anywhere.
 * The button hides while the share UI is shown. After the help view closes, it either refreshes
 * the badge or, if help tips were disabled, clears the unseen list and closes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class HelpTipsUI : BaseUI
{
	private static HelpTipsUI Instance;

	public const string UIName = "HelpTipsUI";

	private Text txt;
	private GameObject img_tip;
	private Animator animator;
	
	private Button btn;

	public static void ShowHelpTipsNew()
	{
		// Instance is only set in InitUI, so this can be called only after the UI has been built.
		Instance.animator.SetTrigger("isNew");
		Instance.UpdateCountTxt();
	}
	
	public HelpTipsUI(GameObject _assets) : base(_assets)
	{
	
	}
	
	protected override void InitUI()
	{
		btn = transfrom.Find("obj").GetComponent <Button>();
		animator = btn.gameObject.GetComponent <Animator>();

		txt = btn.transform.Find("mask").Find("txt").GetComponent <Text>();
		img_tip = btn.transform.Find("mask").Find("img").Find("img_tip").gameObject;

		Instance = this;
	}
	
	public override void ShowUI ()
	{
		base.ShowUI ();
		
		AddListener();
	}
	
	public override void HideUI ()
	{
		base.HideUI ();
		
		RemoveListener();
	}
	
	protected override void AddListener ()
	{
		// Removing first keeps repeated ShowUI calls from registering the handlers twice.
		RemoveListener();
		
		btn.onClick.AddListener(OnBtnClickHandle);
		eventMgr.AddListener("SHOW_SHARE_UI", OnShowShareUIHandle);
		eventMgr.AddListener("HIDE_SHARE_UI", OnHideShareUIHandle);
	}
	
	protected override void RemoveListener ()
	{
		btn.onClick.RemoveListener(OnBtnClickHandle);
		eventMgr.RemoveListener("SHOW_SHARE_UI", OnShowShareUIHandle);
		eventMgr.RemoveListener("HIDE_SHARE_UI", OnHideShareUIHandle);
	}

	private void OnShowShareUIHandle(EventData e)
	{
		// Only the GameObject is deactivated, so the listeners stay registered and the share-hide
		// event can bring the button back.
		gameObject.SetActive(false);
	}
	
	private void OnHideShareUIHandle(EventData e)
	{
		gameObject.SetActive(true);
	}
	
	private void OnBtnClickHandle()
	{
		UITools.PlayBtnClickSFX();

		uiMgr.ShowUI(HelpUI.UIName, UITools.PopLayer);
		// HelpUI clears all OnHide listeners after dispatching them, so this handler runs once for
		// each click.
		HelpUI.OnHide.AddListener((EventData e) => {
			// HelpUI stores this pref only when the user confirms disabling help tips.
			if(gameMgr.HasGamePrefs(HelpUI.DisableHelpTip)){
				noviceMgr.GetHelpTipsNewList().Clear();
				uiMgr.HideUI(UIName);
			}else{
				UpdateCountTxt();
			}
		});
	}

	private void UpdateCountTxt()
	{
		int num = noviceMgr.GetHelpTipsNewList().Count;
		// With no unseen tips, the count text is blank and the badge image is hidden.
		if(num <= 0){
			txt.text = "";
			img_tip.gameObject.SetActive(false);
		}else{
			txt.text = num + "";
			img_tip.gameObject.SetActive(true);
		}
	}
}
