/*
 * Fill-image progress bar that is either set directly or run as a timed countdown, and fires
 * OnComplete listeners when it fills.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SliderUI : BaseUI
{

	public static SliderUI GetNewEntity()
	{
		return UITools.GetUIEntity<SliderUI>("SliderUI");
	}

	private EventDispatcher<EventData> onCompleteDispatcher;
	public EventDispatcher<EventData> OnComplete
	{
		get
		{
			if (onCompleteDispatcher == null)
			{
				onCompleteDispatcher = new EventDispatcher<EventData>();
			}

			return onCompleteDispatcher;
		}
	}

	public SliderUI(GameObject _assets) : base(_assets)
	{

	}

	private Image img_progress;

	private GameRunner runner;

	protected override void InitUI()
	{
		base.InitUI();

		img_progress = GetComponentByChild<Image>("img_progress");

		runner = new GameRunner(OnRunnerHandle, 0, 0f);
	}

	public void SetProgress(float p)
	{
		// Values of 1 or more are clamped and fire OnComplete on every such call; lower values go
		// to fillAmount as given.
		if (p >= 1)
		{
			p = 1;
			if (onCompleteDispatcher != null)
			{
				onCompleteDispatcher.Dispatcher(null);
			}
		}
		img_progress.fillAmount = p;
	}

	private float startTime;
	private float endTime;
	public void CountDown(float t)
	{
		// Only the start and the duration are stored; OnRunnerHandle recomputes the fill from them
		// on each call.
		this.startTime = Time.unscaledTime;
		this.endTime = t;
		runner.Start();
		img_progress.fillAmount = 0;

	}

	private void OnRunnerHandle(float t)
	{
		// Lerp clamps to 1, so once the elapsed unscaled time reaches endTime, p is exactly 1 and
		// the equality test ends the run. With t 4, after 2 s p is 0.5.
		var p = Mathf.Lerp(0, 1, (Time.unscaledTime - startTime) / endTime);
		img_progress.fillAmount = p;

		if (p == 1)
		{
			runner.Stop();

			if (onCompleteDispatcher != null)
			{
				onCompleteDispatcher.Dispatcher(null);
			}

		}
	}

	public override void CleanUp()
	{
		base.CleanUp();

		if (onCompleteDispatcher != null)
		{
			onCompleteDispatcher.CleanUp();
			onCompleteDispatcher = null;
		}

		runner.CleanUp();
		runner = null;
	}
}
