/*
 * Shows the beginner guide on the black-screen layer as five localized text lines and closes it
 * automatically after two seconds of real time. ShowUI pauses the game with a PAUSE_GAME event and
 * starts the countdown runner. RunnerHandle fires OnConfirm at zero and asks UIManager to hide the
 * panel. HideUI then stops the runner and sends PLAY_GAME.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手指导
/// </summary>
public class ShowStartGuideUI : BaseCustomUI
{
    private static ShowStartGuideUI Instance;
    public static void ShowShowStartGuideUI()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
    }
    private static EventDispatcher<EventData> onConfirmDispatcher;
    public static EventDispatcher<EventData> OnConfirm
    {
        get
        {
            return onConfirmDispatcher ?? (onConfirmDispatcher = new EventDispatcher<EventData>());
        }
    }

    public ShowStartGuideUI(GameObject _assets) : base(_assets)
    {
    }

    /// <summary>
    /// UI name
    /// </summary>
    public const string UIName = "ShowStartGuideUI";

    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_4;
    private Text txt_5;
    protected override void InitUI()
    {
        base.InitUI();
        // The five labels sit under bg/txtCon and receive texts 20_68 to 20_72 in RenderUIText.
        Transform txtCon = transfrom.Find("bg").Find("txtCon");
        txt_1 = txtCon.Find("txt1").GetComponent<Text>();
        txt_2 = txtCon.Find("txt2").GetComponent<Text>();
        txt_3 = txtCon.Find("txt3").GetComponent<Text>();
        txt_4 = txtCon.Find("txt4").GetComponent<Text>();
        txt_5 = txtCon.Find("txt5").GetComponent<Text>();

        runner = new GameRunner(RunnerHandle, 0f, 0f);
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        this.txt_1.text = configMgr.gameTextDic["20_68"];
        this.txt_2.text = configMgr.gameTextDic["20_69"];
        this.txt_3.text = configMgr.gameTextDic["20_70"];
        this.txt_4.text = configMgr.gameTextDic["20_71"];
        this.txt_5.text = configMgr.gameTextDic["20_72"];
    }

    /// <summary>
    /// 显示UI
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        // The countdown is reset for each showing, so every showing lasts about two seconds.
        time = 2;
        runner.Start();
        EventData eData = new EventData("PAUSE_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        runner.Stop();
        EventData eData = new EventData("PLAY_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
    }

    GameRunner runner;
    private float time;
    private void RunnerHandle(float t)
    {
        // Unscaled time keeps the countdown running even while Time.timeScale is zero.
        time -= Time.unscaledDeltaTime;
        if (time <= 0)
        {
            // HideUI here leaves OnConfirm listeners registered, so they fire again on the next
            // showing.
            if (onConfirmDispatcher != null)
            {
                onConfirmDispatcher.Dispatcher(null);
            }
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        }
    }
}
