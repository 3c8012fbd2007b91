/*
 * Turns a horizontal drag on the img_target knob into one of maxBuoyLevel levels spread evenly
 * across this element's width. A press records the knob x and the pointer x and starts
 * pointDownRunner. Its callback moves the recorded position by the scaled pointer delta and snaps
 * the knob to the nearest level. Releasing the knob, or HideUI, stops the runner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class FreeModeSettingBuoyUI : BaseUI
{
	private RectTransform img_target;

    private float downPosX;
    private float downX;
    private float delayTime;
    private GameRunner pointDownRunner;

    private int buoyLevel;
    private int maxBuoyLevel = 5;
	public FreeModeSettingBuoyUI(GameObject _assets) : base(_assets)
	{
	}

	#region 继承方法 Override Method
	protected override void InitUI()
	{
		base.InitUI();
        img_target = transfrom.Find("img_target") as RectTransform;
        pointDownRunner = new GameRunner(OnPointDownRunnerHandle, 0f, 0f);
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
        pointDownRunner.Stop();
	}

	protected override void AddListener()
	{
		RemoveListener();
        UIEventListener.Get(img_target.gameObject).onDownHandler = OnTargetDownHandle;
        UIEventListener.Get(img_target.gameObject).onUpHandler = OnTargetUpHandle;
	}

	protected override void RemoveListener()
	{
        UIEventListener.Get(img_target.gameObject).onDownHandler = null;
        UIEventListener.Get(img_target.gameObject).onUpHandler = null;
	}
	#endregion

    private void OnTargetDownHandle(UIEventData e)
    {
        downPosX = img_target.anchoredPosition.x;
        downX = Input.mousePosition.x;
        pointDownRunner.Start();
    }

    private void OnTargetUpHandle(UIEventData e)
    {
        pointDownRunner.Stop();
    }

    private void OnPointDownRunnerHandle(float t)
    {
        // Scales the pixel delta by 720 / Screen.width, so on a 1440-wide screen a 100-pixel move
        // adds 50 to downPosX.
        float offset = (Input.mousePosition.x - downX) * (720f / Screen.width);
        downX = Input.mousePosition.x;
        downPosX += offset;
        // The step is width / (maxBuoyLevel - 1), and adding half a step before the int cast
        // rounds to the nearest level for non-negative positions. With width 400 the step is 100,
        // so 160 becomes 2.1 and level 2, while 149 becomes 1.99 and level 1. downPosX itself is
        // not clamped; only the level is.
        SetBuoyLevel((int)((downPosX + transfrom.sizeDelta.x / (maxBuoyLevel - 1) * 0.5f) / (transfrom.sizeDelta.x / (maxBuoyLevel - 1))));
    }

    public void SetBuoyLevel(int lv)
    {
        lv = Mathf.Clamp(lv, 0, maxBuoyLevel - 1);
        buoyLevel = lv;
        Vector2 pos = img_target.anchoredPosition;
        pos.x = transfrom.sizeDelta.x / (maxBuoyLevel - 1) * lv;
        img_target.anchoredPosition = pos;
    }

    public int GetBuoyLevel()
    {
        return buoyLevel;
    }
}
