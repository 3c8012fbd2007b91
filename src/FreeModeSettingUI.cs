/*
 * Collects free-mode options from four custom toggles, a pair of standard 20/29 toggles and two
 * level sliders. When confirm is pressed it broadcasts them through the static OnConfirm
 * dispatcher, and the shared back bar raises OnCancel. ShowUI wires the listeners, creates the
 * back bar, shows both sliders and resets the controls through InitPanel. HideUI releases the bar
 * and clears all listeners on both static dispatchers, so a subscriber has to register again each
 * time the panel is shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class FreeModeSettingUI : BaseUI
{
	public const string UIName = "FreeModeSettingUI";
	private Button btn_confirm;
	private FenvovelToggleUI tog_visitorLost;
	private FenvovelToggleUI tog_visitorCome;
	private Toggle tog_20;
	private Toggle tog_29;
	private FreeModeSettingBuoyUI buoy_newCount;
	private FreeModeSettingBuoyUI buoy_newTime;
	private FenvovelToggleUI tog_propsCombo;
	private FenvovelToggleUI tog_clerkDead;
	private CommonOptionBarUI opBarUI;

	public FreeModeSettingUI(GameObject _assets) : base(_assets)
	{
	}

	/// <summary>
	/// Created lazily by OnConfirm. While it is null, nobody has subscribed and
	/// OnBtnConfirmClickHandle sends nothing.
	/// </summary>
	private static EventDispatcher<EventData> onConfirmDispatcher;
	public static EventDispatcher<EventData> OnConfirm
	{
		get
		{
			if (onConfirmDispatcher == null)
			{
				onConfirmDispatcher = new EventDispatcher<EventData>();
			}
			return onConfirmDispatcher;
		}
	}

	private static EventDispatcher<EventData> onCancelDispatcher;
	public static EventDispatcher<EventData> OnCancel
	{
		get
		{
			if (onCancelDispatcher == null)
			{
				onCancelDispatcher = new EventDispatcher<EventData>();
			}
			return onCancelDispatcher;
		}
	}

	#region 继承方法 Override Method
	protected override void InitUI()
	{
		base.InitUI();

		btn_confirm = transfrom.Find("panel").Find("btn_confirm").GetComponent<Button>();

		Transform itemCon = transfrom.Find("panel").Find("content").Find("scrView").Find("itemCon");
        tog_visitorLost = FenvovelToggleUI.GetNewEntity();
		tog_visitorLost.SetParent(itemCon.Find("visitorCon"));
		tog_visitorLost.transfrom.anchoredPosition = new Vector2(190, -35);
		tog_visitorCome = FenvovelToggleUI.GetNewEntity();
		tog_visitorCome.SetParent(itemCon.Find("visitorCon"));
		tog_visitorCome.transfrom.anchoredPosition = new Vector2(190, 35);

		tog_20 = itemCon.Find("talentCon").Find("tog_20").GetComponent<Toggle>();
		tog_29 = itemCon.Find("talentCon").Find("tog_29").GetComponent<Toggle>();

		// The slider wrappers are BaseUI children built on existing scene objects. This panel
		// calls their ShowUI and HideUI so that their drag listeners follow its own visibility.
		buoy_newCount = new FreeModeSettingBuoyUI(itemCon.Find("newCon").Find("buoy_newCount").gameObject);
		buoy_newTime = new FreeModeSettingBuoyUI(itemCon.Find("newCon").Find("buoy_newTime").gameObject);

		tog_propsCombo = FenvovelToggleUI.GetNewEntity();
		tog_propsCombo.SetParent(itemCon.Find("propsComboCon"));
		tog_propsCombo.transfrom.anchoredPosition = new Vector2(190, 0);
		tog_clerkDead = FenvovelToggleUI.GetNewEntity();
		tog_clerkDead.SetParent(itemCon.Find("clerkDeadCon"));
		tog_clerkDead.transfrom.anchoredPosition = new Vector2(190, 0);
	}

	public override void ShowUI()
	{
		base.ShowUI();
		AddListener();
		// Created again on the first show after each HideUI, because HideUI recycles the bar and
		// nulls the field.
		if (opBarUI == null)
		{
			opBarUI = CommonOptionBarUI.GetNewEntity();
			opBarUI.SetParent(transfrom);
			opBarUI.transfrom.SetAsLastSibling();
			opBarUI.transfrom.anchoredPosition = Vector2.zero;
			opBarUI.transfrom.localScale = Vector3.one;
			opBarUI.SetBackHandle(OnBtnBackClickHandle);
		}
		buoy_newTime.ShowUI();
		buoy_newCount.ShowUI();

		InitPanel();
	}

	public override void HideUI()
	{
		base.HideUI();
		RemoveListener();
		if (opBarUI != null)
		{
			UITools.RecoveryUIEntity(opBarUI);
			opBarUI = null;
		}
		if (onConfirmDispatcher != null) onConfirmDispatcher.RemoveAllListener();
		if (onCancelDispatcher != null) onCancelDispatcher.RemoveAllListener();

		buoy_newTime.HideUI();
		buoy_newCount.HideUI();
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
	#endregion

	private void OnBtnConfirmClickHandle()
	{
		UITools.PlayBtnClickSFX();
		if (onConfirmDispatcher != null)
		{
			EventData eventData = new EventData();
			// These parameter keys must match the ones read by the OnConfirm subscriber, which
			// copies them into the new-game event. talentCount is 20 only when tog_20 is on and 29
			// otherwise.
			eventData.SetParameter("isLostVisitor", tog_visitorLost.IsOn);
			eventData.SetParameter("isGetVisitor", tog_visitorCome.IsOn);
			if (tog_20.isOn)
			{
				eventData.SetParameter("talentCount", 20);
			}
			else
			{
				eventData.SetParameter("talentCount", 29);
			}
			eventData.SetParameter("newsCountLevel", buoy_newCount.GetBuoyLevel());
			eventData.SetParameter("newsTimeLevel", buoy_newTime.GetBuoyLevel());
			eventData.SetParameter("isRandomPC", tog_propsCombo.IsOn);
			eventData.SetParameter("isClerkDead", tog_clerkDead.IsOn);
			onConfirmDispatcher.Dispatcher(eventData);
			// CleanUp runs right after dispatch, so listeners have to read their values during the
			// call.
			eventData.CleanUp();
		}
	}

	private void OnBtnBackClickHandle()
	{
		UITools.PlayBtnClickSFX();
		if (onCancelDispatcher != null) onCancelDispatcher.Dispatcher(null);
	}

	private void InitPanel()
	{
		tog_clerkDead.IsOn = false;
		tog_propsCombo.IsOn = false;
		tog_visitorLost.IsOn = false;

		// tog_29 is set before tog_20 is cleared, which leaves 29 as the default. Level 2 is the
		// middle of the sliders' 0 to 4 range.
		tog_29.isOn = true;

		tog_20.isOn = false;

		buoy_newTime.SetBuoyLevel(2);
		buoy_newCount.SetBuoyLevel(2);
	}
}
