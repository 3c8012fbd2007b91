/*
 * Shows a guide dialog that steps through the lines of a GuideTalkSPVO, either moving on by itself
 * on timers or waiting for a button click after each line. A GameRunner drives a small state
 * machine: the field fun holds the current step, and each step counts time down with unscaled
 * delta time, then replaces fun with the next step. Manual mode sends PAUSE_GAME when data is set
 * and HideUI sends PLAY_GAME, so the game stays paused while the dialog is open. After the last
 * line fades out, the panel hides and OnConfirm listeners are dispatched.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GuideTalkSPUI : BaseUI
{
    /// <summary>
    /// Assigned in InitUI; ShowGuideTalkSPUI calls SetData on it right after ShowUI, so it must
    /// already be set by then.
    /// </summary>
    static GuideTalkSPUI Instance;

    /// <summary>
    /// Created lazily by OnConfirm; the null checks elsewhere skip clearing and dispatching when no
    /// one has ever subscribed.
    /// </summary>
    static EventDispatcher<EventData> onConfirmDispatcher;

    public const string UIName = "GuideTalkSPUI";

    // 容器面板
    Animator panelAnimator;
    Animator textAnimator;

    Image img_icon;

    TalkUI talkUI;
    Button btn;

    // 箭头
    GameObject txt_next;

    // runner
    GameRunner runner;

    /// <summary>
    /// Current step of the timed sequence; RunnerHandle stops the runner when this is null, which
    /// is how manual mode waits for a click.
    /// </summary>
    Action fun;

    public static void ShowGuideTalkSPUI(GuideTalkSPVO vo, bool isAuto)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.SetData(vo, isAuto);
    }

    public static EventDispatcher<EventData> OnConfirm
    {
        get
        {
            if(onConfirmDispatcher == null)
            {
                onConfirmDispatcher = new EventDispatcher<EventData>();
            }

            return onConfirmDispatcher;
        }
    }

    public GuideTalkSPUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        panelAnimator = gameObject.GetComponent<Animator>();
        textAnimator = transfrom.Find("TalkUI").GetComponent<Animator>();
        talkUI = new TalkUI(textAnimator.gameObject);

        txt_next = talkUI.transfrom.Find("txt_next").gameObject;
        img_icon = transfrom.Find("mask").Find("img_icon").GetComponent<Image>();
        btn = transfrom.Find("btn").GetComponent<Button>();

        runner = new GameRunner(RunnerHandle, 0f, 0f);
        Instance = this;
    }

    #region 处理事件
    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        // Stopping the runner and clearing fun keep any pending step from running after the panel
        // is hidden.
        runner.Stop();
        fun = null;

        // Pairs with the PAUSE_GAME that SetData sends in manual mode, but is sent on every hide,
        // auto mode included.
        EventData data = new EventData("PLAY_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    protected override void AddListener()
    {
        // Removing first keeps a repeated ShowUI from registering the handlers twice.
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
        eventMgr.AddListener("STOP_GAME_BACK_MAINMENU", OnStopGameBackMainMenuHandle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
        eventMgr.RemoveListener("STOP_GAME_BACK_MAINMENU", OnStopGameBackMainMenuHandle);
    }

    void OnStopGameBackMainMenuHandle(EventData e)
    {
        // Drops every OnConfirm subscriber, so none is called after returning to the main menu.
        if(onConfirmDispatcher != null)
        {
            onConfirmDispatcher.RemoveAllListener();
        }
    }

    void OnBtnClickHandle()
    {
        UITools.PlayBtnClickSFX();
        HideTextContent();
        // The button is hidden so the line can't be skipped again while it fades; restarting the
        // runner resumes at WaittoNextContetn, which HideTextContent just set.
        btn.gameObject.SetActive(false);

        runner.Start();
    }
    #endregion

    GuideTalkSPVO gtVO;
    bool isAuto;
    void SetData(GuideTalkSPVO _gtVO, bool _isAuto)
    {
        gtVO = _gtVO;
        btn.gameObject.SetActive(false);
        img_icon.sprite = Resources.Load<Sprite>("Image/Npc/" + gtVO.icon);

        isAuto = _isAuto;
        // SetData reads gtVO.text[0] at once, so the text list must not be empty.
        index = 0;
        if (isAuto)
        {
            talkUI.SetTalkString(gtVO.text[index]);
            txt_next.SetActive(false);
        }
        else
        {
            EventData data = new EventData("PAUSE_GAME");
            data.SetParameter("ui", this);
            data.Send();
            data.CleanUp();
            talkUI.SetTalkString(gtVO.text[index], 50, 20);
            txt_next.SetActive(true);
        }

        // The first line waits one second, while its fade-in plays, before the auto hold starts or
        // the button appears.
        time = 1;
        fun = WaitToShowTextContent;

        panelAnimator.Play("ani_guideTalkSPIn");
        textAnimator.Play("ani_guideTalkContentIn");

        runner.Start();
    }

    // runnner经过的时间
    void RunnerHandle(float t)
    {
        if (fun != null)
        {
            fun.Invoke();
        }
        else
        {
            runner.Stop();
        }
    }

    // 其他方法
    float time;
    int index = 0;
    void WaitToShowTextContent()
    {
        // Unscaled delta time ignores Time.timeScale, so the countdowns keep running even if the
        // pause changes scaled time.
        time -= Time.unscaledDeltaTime;
        if (time <= 0)
        {
            if (isAuto)
            {
                fun = WaitToHideTextContent;
                time = 1;
                return;
            }

            // In manual mode, fun is null here, so the next RunnerHandle call stops the runner
            // until a button click restarts it.
            fun = null;
            btn.gameObject.SetActive(true);
        }
    }

    void WaitToHideTextContent()
    {
        time -= Time.unscaledDeltaTime;
        if (time <= 0)
        {
            HideTextContent();
        }
    }

    void HideTextContent()
    {
        textAnimator.Play("ani_guideTalkContentOut");
        fun = WaittoNextContetn;
        // Short gap for the fade-out animation before the next line appears.
        time = 0.2f;
    }

    void WaittoNextContetn()
    {
        time -= Time.unscaledDeltaTime;
        if (time <= 0)
        {
            ShowNextContetnt();
        }
    }

    void ShowNextContetnt()
    {
        index++;
        // Both branches wait 0.2 s, so a later line gets only that much before its hold or its
        // button, not the one second the first line gets. Example in auto mode with two lines: 1 s
        // in, 1 s hold, 0.2 s fade, 0.2 s in, 1 s hold, 0.2 s fade, then the panel-out animation
        // and 0.2 s more before hiding.
        time = 0.2f;
        if (index < gtVO.text.Count)
        {
            fun = WaitToShowTextContent;
            textAnimator.Play("ani_guideTalkContentIn");

            if (isAuto)
            {
                talkUI.SetTalkString(gtVO.text[index]);
                txt_next.SetActive(false);
            }
            else
            {
                talkUI.SetTalkString(gtVO.text[index], 40, 20);
                txt_next.SetActive(true);
            }
        }
        else
        {
            fun = WaitToHidePanel;
            panelAnimator.Play("ani_guideTalkSPOut");
        }
    }

    void WaitToHidePanel()
    {
        time -= Time.unscaledDeltaTime;
        if (time <= 0)
        {
            // Hiding first runs HideUI, which stops the runner and sends PLAY_GAME before the
            // confirm listeners hear of it; the dispatch passes null as its event data.
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);

            if(onConfirmDispatcher != null)
            {
                onConfirmDispatcher.Dispatcher(null);
            }
        }
    }
}
