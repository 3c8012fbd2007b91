/*
 * Shows one line of text on the tips layer and hides it again after ShowTime seconds. ShowTips
 * asks UIManager to show this UI and then hands the text to the static Instance. Only InitUI sets
 * Instance, so this UI must already be initialised when ShowTips reaches that call. SetTips
 * restarts the GameRunner, and the runner's callback hides the UI through UIManager. HideUI stops
 * the runner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示条：TipsUI.ShowTips(str) 在通知层显示一行文字，2 秒后自动隐藏；
/// 显示中再调用会换成新文字并重新计时。
/// </summary>
public class TipsUI : BaseUI
{
    public const string UIName = "TipsUI";
    public const float ShowTime = 2f;

    private static TipsUI Instance;

    private Text txt;
    private GameRunner runner;

    public static void ShowTips(string str)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.TipsLayer);
        Instance.SetTips(str);
    }

    public TipsUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt = GetComponentByChild<Text>("txt");
        // The runner calls RunnerHandle once ShowTime (2 seconds) has passed since its last Start.
        runner = new GameRunner(RunnerHandle, ShowTime);
        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        transfrom.anchoredPosition = Vector2.zero;
        transfrom.localScale = Vector3.one;
    }

    public override void HideUI()
    {
        base.HideUI();
        runner.Stop();
    }

    private void SetTips(string str)
    {
        txt.text = str;
        // A new tip is shown for the full time.
        runner.Stop();
        runner.Start();
    }

    private void RunnerHandle(float t)
    {
        // The value t is not used; every firing hides the whole UI by name.
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }
}
