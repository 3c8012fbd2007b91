/*
 * Sliding on/off switch. Pressing the knob starts a runner that calls whatever the fun delegate
 * holds. Dragging moves a tracked position and flips IsOn when that position crosses the midpoint,
 * while a press and release with no flip toggles the state. Setting IsOn swaps the ToOn or ToOff
 * animation into fun and notifies OnValueChange listeners with null data. The runner stops itself
 * once fun is empty.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FenvovelToggleUI : BaseUI
{


	public static FenvovelToggleUI GetNewEntity()
	{
		return UITools.GetUIEntity<FenvovelToggleUI>("FenvovelToggleUI");
	}

	private EventDispatcher<EventData> onValueChangeDispatcher;
	public EventDispatcher<EventData> OnValueChange
	{
		get
		{
			if (onValueChangeDispatcher == null)
			{
				onValueChangeDispatcher = new EventDispatcher<EventData>();
			}

			return onValueChangeDispatcher;
		}
	}



	public FenvovelToggleUI(GameObject _assets) : base(_assets)
	{

	}

	private Image img_bg;
	private RectTransform img_target;

	private bool isOn;

	protected override void InitUI()
	{
		base.InitUI();

		img_bg = transfrom.Find("img_bg").GetComponent<Image>();
		img_target = transfrom.Find("img_target") as RectTransform;

		this.runner = new GameRunner(RunnerHandle, 0, 0);

		UIEventListener.Get(img_target.gameObject).onDownHandler = OnTargetDownHandle;
		UIEventListener.Get(img_target.gameObject).onUpHandler = OnTargetUpHandle;

		isOn = false;
	}

	private float downX;
	private float targetX;
	private bool downChange;

	private GameRunner runner;
	private Action fun;
	private void OnTargetDownHandle(UIEventData e)
	{
		downX = Input.mousePosition.x;

		// Assignment replaces any ToOn or ToOff still queued, so the knob follows the pointer
		// instead of an earlier animation.
		this.fun = OnTargetDown;

		downChange = false;

		targetX = img_target.anchoredPosition.x;

		runner.Start();
	}

	private void OnTargetUpHandle(UIEventData e)
	{
		fun -= OnTargetDown;

		// downChange is true only if the drag already flipped the state, so a plain tap toggles
		// here instead.
		if (!downChange)
		{
			this.IsOn = !this.isOn;
		}
	}

	private void OnTargetDown()
	{
		// The pointer movement in screen pixels is scaled by 720 / Screen.width; on a
		// 1440-pixel-wide screen, a 10-pixel move adds 5 to targetX.
		var tempX = (Input.mousePosition.x - downX) * (720f / Screen.width);

		downX = Input.mousePosition.x;

		targetX += tempX;

		// This works out to targetX >= 1: for example, targetX 1 gives (1 + 34) / 70 = 0.5, which
		// counts as on.
		var on = (targetX + (140 - 106)) / 70 >= 0.5f;

		if (on != this.IsOn)
		{
			this.IsOn = on;
			downChange = true;
		}
	}

	private void RunnerHandle(float t)
	{

		// fun loses its last handler when the pointer is released and any ToOn or ToOff has
		// finished.
		if (fun == null)
		{
			runner.Stop();
			return;
		}

		fun();
	}

	public bool IsOn
	{
		get
		{
			return isOn;
		}

		set
		{
			if (isOn != value)
			{
				isOn = value;

				fun -= ToOn;
				fun -= ToOff;

				if (isOn)
				{
					fun += ToOn;
				}
				else
				{
					fun += ToOff;
				}

				runner.Start();

				if (this.onValueChangeDispatcher != null)
				{
					this.onValueChangeDispatcher.Dispatcher(null);
				}

			}
		}
	}

	private void ToOn()
	{
		var t = img_bg.fillAmount;

		// fillAmount doubles as the animation progress and rises by 10 per second, so a full
		// change takes about 0.1 s. The knob x runs from -34 at t 0 to 36 at t 1.
		t += Time.unscaledDeltaTime * 10;

		if (t >= 1)
		{
			t = 1;
			fun -= ToOn;
		}

		img_bg.fillAmount = t;

		var pos = img_target.anchoredPosition;
		pos.x = 70 * t - (140 - 106);
		img_target.anchoredPosition = pos;
	}

	private void ToOff()
	{
		var t = img_bg.fillAmount;

		t -= Time.unscaledDeltaTime * 10;

		if (t <= 0)
		{
			t = 0;
			fun -= ToOff;
		}

		img_bg.fillAmount = t;

		var pos = img_target.anchoredPosition;
		pos.x = 70 * t - (140 - 106);
		img_target.anchoredPosition = pos;
	}
}
