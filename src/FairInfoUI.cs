/*
 * Hosts the fair info window, where three tab buttons switch a shared panel between the opponent
 * profile, the reward table and a trimmed settings panel. Showing it wires the tabs, adds a back
 * bar once and opens the first tab. It also sends a PAUSE_GAME event and hides the guide UI while
 * guide data is set. Hiding it reverses each step, fires the static OnHide listeners once and
 * sends PLAY_GAME. Each sub-panel is created the first time its tab is chosen and reused after
 * that.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
/// <summary>
///集市档案
/// </summary>
public class FairInfoUI : BaseCustomUI
{
	/// <summary>
	/// Static, so it is shared by every instance. OnHide creates it lazily, and each hide empties
	/// it after dispatching, so listeners must register again for every opening.
	/// </summary>
	private static EventDispatcher<EventData> onHideDispatcher;

	public const string UIName = "FairInfoUI";
	private List<Button> btnList;
	private Button selectBtn;

	private CommonOptionBarUI opBarUI;
	private RectTransform panelCon;

	private Text txt_title;

	private FairInfoOpponentUI oppUI;
	private FairInfoRewardUI rewardUI;
	private StoreInfoSettingUI settingUI;

	public static EventDispatcher<EventData> OnHide
	{
		get
		{
			if (onHideDispatcher == null)
			{
				onHideDispatcher = new EventDispatcher<EventData>();
			}
			return onHideDispatcher;
		}
	}
	public FairInfoUI(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();

		txt_title = transfrom.Find("img_title/txt_title").GetComponent<Text>();

		RectTransform optionBarCon = GetComponentByChild<RectTransform>("optionBar");
		RectTransform panel = GetComponentByChild<RectTransform>("panel");
		panelCon = UIUtility.GetComponentByChild<RectTransform>(panel, "panelCon");

		RectTransform btnCon = UIUtility.GetComponentByChild<RectTransform>(panel, "btnCon");

		btnList = new List<Button>();
		btnList.Add(UIUtility.GetComponentByChild<Button>(btnCon, "btn_Opp"));
		btnList.Add(UIUtility.GetComponentByChild<Button>(btnCon, "btn_Reward"));
		btnList.Add(UIUtility.GetComponentByChild<Button>(btnCon, "btn_Setting"));

		selectBtn = null;

	}

	protected override void RenderUIText()
	{
		base.RenderUIText();

		txt_title.text = configMgr.gameTextDic["11_1"];
		btnList[0].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_8"];
		btnList[1].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_9"];
		btnList[2].transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_10"];
	}

	public override void ShowUI()
	{
		base.ShowUI();

		AddListener();

		if (opBarUI == null)
		{
			opBarUI = CommonOptionBarUI.GetNewEntity();
			opBarUI.SetParent(transfrom);
			opBarUI.transfrom.SetAsLastSibling();
			opBarUI.transfrom.anchoredPosition = Vector2.zero;
			opBarUI.transfrom.localScale = Vector3.one;

			opBarUI.SetBackHandle(OnBtnBackClickHandle);
		}
		// The window always opens on the opponent tab, even if another tab was shown last time.
		SetSelectBtn(btnList[0]);

		EventData eda = new EventData("PAUSE_GAME");
		eda.SetParameter("ui", this);
		eda.Send();
		eda.CleanUp();
		if (GameManager.GetInstance().CurrGuideData != null)
		{
			UIManager.GetInstance().HideUI("GuideUI");
		}
	}

	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();


		// Deselecting hides the current sub-panel, so reopening starts from a clean tab state.
		SetSelectBtn(null);

		if (opBarUI != null)
		{
			UITools.RecoveryUIEntity(opBarUI);
			opBarUI = null;
		}

		if (onHideDispatcher != null)
		{
			onHideDispatcher.Dispatcher(null);
			onHideDispatcher.RemoveAllListener();
		}

		EventData eda = new EventData("PLAY_GAME");
		eda.SetParameter("ui", this);
		eda.Send();
		eda.CleanUp();
		if (GameManager.GetInstance().HasGuide())
		{
			UIManager.GetInstance().ShowUI("GuideUI", UITools.PopLayer);
		}
	}

	protected override void AddListener()
	{
		RemoveListener();

		foreach (Button item in btnList)
		{
			AddBtnListener(item);
		}
	}
	protected override void RemoveListener()
	{
		foreach (Button item in btnList)
		{
			// RemoveAllListeners clears every click listener on these buttons, not only the ones
			// AddBtnListener added.
			item.onClick.RemoveAllListeners();
		}
	}
	void OnBtnBackClickHandle()
	{
		UITools.PlayBtnClickSFX();
		// Hides this window by name, then fades the black overlay out. The fade-complete callback
		// removes its own listeners and hides BlackUI, so it runs once.
		UIManager.GetInstance().HideUI(UIName);
		

		BlackUI.SetDefaultColor(Color.black);
		BlackUI.FadeOut(0.25f);
		BlackUI.OnFadeComplete.AddListener((eda3) =>
		{
			BlackUI.OnFadeComplete.RemoveAllListener();
			UIManager.GetInstance().HideUI("BlackUI");



		});
	}

	void AddBtnListener(Button btn)
	{
		btn.onClick.AddListener(() => {
			UITools.PlayBtnClickSFX();
			SetSelectBtn(btn);
		});
	}

	/// <summary>
	/// The order matters: the old tab's panel is hidden and its sprite reset before the new one is
	/// shown, so only one sub-panel is visible at a time. Passing null just closes the current tab.
	/// </summary>
	void SetSelectBtn(Button btn)
	{
		if (selectBtn != null)
		{
			GetSubUI(selectBtn.name).HideUI();
			selectBtn.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
			selectBtn = null;
		}

		selectBtn = btn;
		if (selectBtn != null)
		{
			GetSubUI(btn.name).ShowUI();
			selectBtn.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
		}

	}



	/// <summary>
	/// Maps a tab button's GameObject name to its sub-panel, creating the panel under panelCon on
	/// first use. SetSelectBtn uses the result without a null check, so the button names must match
	/// these cases.
	/// </summary>
	BaseUI GetSubUI(string str)
	{
		switch (str)
		{
			case "btn_Opp":
				if (oppUI == null)
				{
					oppUI = FairInfoOpponentUI.GetNewEntity();
					oppUI.SetParent(panelCon);
				}
				return oppUI;
			case "btn_Reward":
				if (rewardUI == null)
				{
					rewardUI = FairInfoRewardUI.GetNewEntity();
					rewardUI.SetParent(panelCon);
				}
				return rewardUI;
			case "btn_Setting":
				if (settingUI == null)
				{
					settingUI = StoreInfoSettingUI.GetNewEntity();
					// The settings panel reuses a general settings UI, and these of its controls
					// are hidden in this window.
					settingUI.btn_initGameData.gameObject.SetActive(false);
					settingUI.btn_maker.gameObject.SetActive(false);
					settingUI.btn_mainMenu.gameObject.SetActive(false);
					settingUI.languageCon.SetActive(false);
					settingUI.SetParent(panelCon);
				}
				return settingUI;
		}

		return null;
	}

}
