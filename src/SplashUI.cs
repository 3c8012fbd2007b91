/*
 * Startup splash built from the UI/SplashUI prefab and parented to PopLayer. InitUI starts a
 * coroutine on the main runner that fades img_icon in over 2 s, holds for 2.5 s and fades it out,
 * then does the same for img_icon2. It then fades txt in over 1 s, holds for 1.5 s and fades it
 * out. Last it dispatches OnComplete, but only if some caller has read OnComplete before then,
 * since the dispatcher is created on first access.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SplashUI : BaseUI
{

	public static SplashUI GetSplashUIEntity()
	{
		SplashUI ui = new SplashUI(Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/SplashUI")));
		ui.SetParent(UITools.PopLayer);
		return ui;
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

	public SplashUI(GameObject _assets) : base(_assets)
	{

	}
	private Image img_icon;
	private Image img_icon2;
	
	private Text txt;
	protected override void InitUI()
	{
		base.InitUI();


		img_icon = GetComponentByChild<Image>("img_icon");
		img_icon2 = GetComponentByChild<Image>("img_icon2");
		txt = GetComponentByChild<Text>("txt");

		GameRunner.CurrMainRunner.StartCoroutine(Splashing());


	}

	IEnumerator Splashing()
	{
		// All three start fully transparent, so each appears only during its own fade.
		img_icon.color = img_icon2.color = txt.color = Color.clear;

		var startT = Time.unscaledTime;

		Color co;

		do
		{
			// Color.Lerp clamps its factor, so once 2 s of unscaled time pass the result equals
			// white exactly and the loop ends. Unscaled time keeps the splash running when
			// timeScale is 0.
			co = Color.Lerp(Color.clear, Color.white, (Time.unscaledTime - startT) / 2);
			img_icon.color = co;
			yield return new WaitForEndOfFrame();
		}
		while (co != Color.white);

		yield return new WaitForSecondsRealtime(2.5f);

		startT = Time.unscaledTime;
		do
		{
			co = Color.Lerp(Color.white, Color.clear, (Time.unscaledTime - startT) / 2);
			img_icon.color = co;
			yield return new WaitForEndOfFrame();
		}
		while (co != Color.clear);

		startT = Time.unscaledTime;
		do
		{
			co = Color.Lerp(Color.clear, Color.white, (Time.unscaledTime - startT) / 2);
			img_icon2.color = co;
			yield return new WaitForEndOfFrame();
		}
		while (co != Color.white);

		yield return new WaitForSecondsRealtime(2.5f);

		startT = Time.unscaledTime;
		do
		{
			co = Color.Lerp(Color.white, Color.clear, (Time.unscaledTime - startT) / 2);
			img_icon2.color = co;
			yield return new WaitForEndOfFrame();
		}
		while (co != Color.clear);


		startT = Time.unscaledTime;
		do
		{
			co = Color.Lerp(Color.clear, Color.white, (Time.unscaledTime - startT) / 1);
			txt.color = co;
			yield return new WaitForEndOfFrame();
		}
		while (co != Color.white);

		yield return new WaitForSecondsRealtime(1.5f);

		startT = Time.unscaledTime;
		do
		{
			co = Color.Lerp(Color.white, Color.clear, (Time.unscaledTime - startT) / 1);
			txt.color = co;
			yield return new WaitForEndOfFrame();
		}
		while (co != Color.clear);


		if (onCompleteDispatcher != null)
		{
			onCompleteDispatcher.Dispatcher(null);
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

		img_icon = null;
		txt = null;

	}

}
