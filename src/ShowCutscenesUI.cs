/*
 * Plays a closing cutscene and hides itself when a fixed timer runs out. The static ShowFinScene
 * shows the UI and then starts the animation. A GameRunner callback counts 75 seconds of unscaled
 * time down, then freezes the animator, hides the UI and fires the OnComplete listeners. InitUI
 * finds fourteen text labels by fixed child paths under the animation object, and RenderUIText
 * fills them from game text keys. Hiding stops the runner and deactivates the animation object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowCutscenesUI : BaseCustomUI
{
    private static ShowCutscenesUI Instance = null;

    private static EventDispatcher<EventData> onCompleteDispatcher = null;
    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (onCompleteDispatcher == null)
                onCompleteDispatcher = new EventDispatcher<EventData>();
            return onCompleteDispatcher;
        }
    }

    public const string UIName = "ShowCutscenesUI";

    public static void ShowFinScene()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);

        // Instance is assigned in InitUI, so ShowUI must have initialised the UI before PlayAni is
        // called through it.
        Instance.PlayAni();
    }

    GameRunner runner;

    Animator animator;
    /// <summary>
    /// Seconds left in the cutscene; set to 75 by PlayAni and reduced on each runner tick.
    /// </summary>
    float aniTime;

    Text txt_1;
    Text txt_2;
    Text txt_3;
    Text txt_4;
    Text txt_5;
    Text txt_6;
    Text txt_7;
    Text txt_8;
    Text txt_9;
    Text txt_10;
    Text txt_11;
    Text txt_12;
    Text txt_13;
    Text txt_14;

    public ShowCutscenesUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();

        var aniT = transfrom.Find("ani_FinScene1");
        animator = aniT.GetComponent<Animator>();

        txt_1 = aniT.Find("scene1").Find("char1-1").Find("TalkUI").Find("Text").GetComponent<Text>();
        txt_2 = aniT.Find("scene1").Find("txt").GetComponent<Text>();

        txt_3 = aniT.Find("scene2").Find("txt").GetComponent<Text>();

        txt_4 = aniT.Find("scene3").Find("char3-1").Find("TalkUI1").Find("Text").GetComponent<Text>();
        txt_5 = aniT.Find("scene3").Find("char3-2").Find("TalkUI2").Find("Text").GetComponent<Text>();
        txt_6 = aniT.Find("scene3").Find("char3-3").Find("TalkUI3").Find("Text").GetComponent<Text>();
        txt_7 = aniT.Find("scene3").Find("txt").GetComponent<Text>();

        txt_8 = aniT.Find("scene4").Find("char4-1").Find("TalkUI1").Find("Text").GetComponent<Text>();
        txt_9 = aniT.Find("scene4").Find("char4-2").Find("TalkUI1").Find("Text").GetComponent<Text>();
        txt_10 = aniT.Find("scene4").Find("txt").GetComponent<Text>();

        txt_11 = aniT.Find("scene5").Find("txt").GetComponent<Text>();
        txt_12 = aniT.Find("scene5").Find("txt2").GetComponent<Text>();

        txt_13 = aniT.Find("scene6").Find("txt").GetComponent<Text>();
        txt_14 = aniT.Find("scene6").Find("txt2").GetComponent<Text>();



        // Created once here; PlayAni starts it and HideUI stops it.
        runner = new GameRunner(RunnerHandle, 0f, 0f);

        Instance = this;
    }
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["f_1"];//"#User.Name#确认有一个会议，但是经理们都没有时间和精力来跟进这件事情。";
        txt_2.text = configMgr.gameTextDic["f_2"];//"金钱，名声与地位。一切都会随着时间光速流逝。";
        txt_3.text = configMgr.gameTextDic["f_3"];//"但是你知道你需要什么吗？";
        txt_4.text = configMgr.gameTextDic["f_4"];//"#User.Name#的第一个小目标";
        txt_5.text = configMgr.gameTextDic["f_5"];//"#User.Name#的第二个小目标";
        txt_6.text = configMgr.gameTextDic["f_6"];//"#User.Name#最后的目标";
        txt_7.text = configMgr.gameTextDic["f_7"];//"公司经济得以稳定。经理从选会议地点的烦恼中解脱出来。";
        txt_8.text = configMgr.gameTextDic["f_8"];//"公司的公益基金长期稳定地拨给艺術文化团体。";
        txt_9.text = configMgr.gameTextDic["f_9"];//"公司慈善基金设立热心公益的顧问。教科文卫的局面会更好。";
        txt_10.text = configMgr.gameTextDic["f_10"];//"哪怕是荒无人烟的地带，也能够盖起繁华的热带天堂。";
        txt_11.text = configMgr.gameTextDic["f_11"];//"#User.Name#已经建立了商业帝国";
        txt_12.text = configMgr.gameTextDic["f_12"];//"事业，爱情，家庭，健康，个人生活的满足……";
        txt_13.text = configMgr.gameTextDic["f_13"];
        txt_14.text = configMgr.gameTextDic["f_14"];
    }
    public override void ShowUI()
    {
        base.ShowUI();
    }
    public override void HideUI()
    {
        base.HideUI();
        runner.Stop();
        animator.gameObject.SetActive(false);
    }

    void RunnerHandle(float t)
    {
        // Unscaled time keeps the countdown running even when Time.timeScale is changed.
        aniTime -= Time.unscaledDeltaTime;
        if (aniTime <= 0)
        {
            // Setting the speed to 0 holds the animator on its current frame while the UI closes;
            // the completion listeners are called after the hide request.
            animator.speed = 0;
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);

            if (onCompleteDispatcher != null)
                onCompleteDispatcher.Dispatcher(null);
        }
    }

    void PlayAni()
    {
        // HideUI deactivates this object, so it has to be switched back on for every showing.
        animator.gameObject.SetActive(true);

        aniTime = 75f;

        runner.Start();
    }
}
