/*
 * Shows a timed popup with a clerk portrait and a talk line, then closes it after three seconds of
 * unscaled time. The static show method opens the panel through UIManager and renders the given
 * clerk through the static Instance that InitUI assigns. RenderPanel sets the clerk and starts a
 * GameRunner; when the countdown ends, the handler fires OnComplete and hides the panel. HideUI
 * stops the runner, drops all OnComplete listeners and returns the portrait to the pool.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ShowFindVisitorBeginUI.cs
/// 面板-企划书指定访客开始
/// (ref: uiPrefab: ShowFindVisitorBeginUI.prefab)
/// </summary>
public class ShowFindVisitorBeginUI : BaseCustomUI
{
    /// <summary>
    /// 本界面
    /// </summary>
    private static ShowFindVisitorBeginUI Instance;

    /// <summary>
    /// 企划书指定访客开始的监听器
    /// </summary>
    private static EventDispatcher<EventData> onCompleteDispatcher;

    //====================================================

    /// <summary>
    /// UIName
    /// </summary>
    public const string UIName = "ShowFindVisitorBeginUI";

    /// <summary>
    /// 对话面板
    /// </summary>
    private TalkUI talkUI;

    /// <summary>
    /// 首席公关UI
    /// </summary>
    private ClerkImageUI clerkUI;

    /// <summary>
    /// 员工父层
    /// </summary>
    private Transform clerkCon;

    /// <summary>
    /// 倒计时Runner
    /// </summary>
    private GameRunner runner;

    /// <summary>
    /// 倒计时
    /// </summary>
    private float time;

    //====================================================

    /// <summary>
    /// 显示企划书指定访客开始的界面
    /// </summary>
    public static void ShowShowFindVisitorBeginUI(ClerkData mgrCDA)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        // This needs Instance set by InitUI and clerkUI created by ShowUI. mgrCDA is passed
        // straight to SetData.
        Instance.RenderPanel(mgrCDA);
    }

    /// <summary>
    /// 面板显示完毕派发事件
    /// </summary>
    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (onCompleteDispatcher == null) {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    /// <summary>
    /// 构造方法
    /// </summary>
    public ShowFindVisitorBeginUI(GameObject _assets) : base(_assets) { }

    /// <summary>
    /// 初始化UI
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        clerkCon = transfrom.Find("panel").Find("clerkCon");
        talkUI = new TalkUI(transfrom.Find("panel").Find("TalkUI").gameObject);
        runner = new GameRunner(RunnerHandle, 0, 0);
        // Instance always refers to the most recently initialised panel object.
        Instance = this;
    }

    /// <summary>
    /// 初始化文字
    /// </summary>
    protected override void RenderUIText()
    {
        base.RenderUIText();
        talkUI.SetTalkString(configMgr.gameTextDic["20_18"]);
    }

    /// <summary>
    /// 显示本界面时需要传递的参数 
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        // A portrait left over from an earlier showing is reused, not replaced with a second
        // pooled one.
        if (clerkUI == null) {
            clerkUI = ClerkImageUI.GetNewEntity();
            clerkUI.SetParent(clerkCon);
            clerkUI.transfrom.anchoredPosition = Vector2.zero;
            clerkUI.transfrom.localScale = Vector3.one;
        }
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_processing");
    }

    /// <summary>
    /// 隐藏本界面
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        runner.Stop();
        if (onCompleteDispatcher != null) {
            // Because listeners are cleared on every hide, callers have to subscribe to OnComplete
            // again before each showing.
            onCompleteDispatcher.RemoveAllListener();
        }
        // The null check stops a second HideUI call from recovering the same portrait twice.
        if (clerkUI != null) {
            UITools.RecoveryUIEntity(clerkUI);
            clerkUI = null;
        }
    }

    /// <summary>
    /// 面板显示
    /// </summary>
    private void RenderPanel(ClerkData mgrCDA)
    {
        clerkUI.SetData(mgrCDA);
        // This is a three-second countdown, reduced by RunnerHandle.
        time = 3;
        runner.Start();
    }

    /// <summary>
    /// Runner方法
    /// </summary>
    private void RunnerHandle(float t)
    {
        // Unscaled delta time lets the countdown advance while Time.timeScale is 0.
        time -= Time.unscaledDeltaTime;
        if (time <= 0) {
            //派发完成事件
            if (onCompleteDispatcher != null) {
                // Listeners run before the hide request, because HideUI removes all of them.
                onCompleteDispatcher.Dispatcher(null);
            }
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        }
    }
}
