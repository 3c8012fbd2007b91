/*
 * Shows a short popup saying a finance card has been made, with the card icon and optionally a
 * clerk portrait, and closes it after two seconds of unscaled time. The static show method opens
 * the panel through UIManager, then renders through the static Instance that InitUI assigns.
 * RenderPanel starts a GameRunner whose handler counts down, fires OnComplete and asks UIManager
 * to hide the panel. HideUI recovers the portrait, stops the runner and removes every OnComplete
 * listener, so listeners must subscribe again for each showing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ShowFinanceCardDoneUI.cs
/// 面板-展示财务卡制作完毕
/// (ref: uiPrefab: ShowFinanceCardDoneUI.prefab)
/// </summary>
public class ShowFinanceCardDoneUI : BaseCustomUI
{
    /// <summary>
    /// 本UI
    /// </summary>
    private static ShowFinanceCardDoneUI Instance;

    /// <summary>
    /// 制作完成，员工播放声音完毕监听器
    /// </summary>
    private static EventDispatcher<EventData> onCompleteDispatcher;

    //===========================================

    /// <summary>
    /// UI名称
    /// </summary>
    public const string UIName = "ShowFinanceCardDoneUI";

    /// <summary>
    /// 员工容器
    /// </summary>
    private Transform clerkCon;

    /// <summary>
    /// 员工头像预设
    /// </summary>
    private ClerkImageUI clerkUI;

    /// <summary>
    /// 财务卡图片
    /// </summary>
    private Image img_card;

    /// <summary>
    /// 制作完成
    /// </summary>
    private Text txt;

    /// <summary>
    /// 倒计时Runner
    /// </summary>
    private GameRunner runner;

    /// <summary>
    /// 倒计时
    /// </summary>
    private float time;

    /// <summary>
    /// 显示本界面
    /// </summary>
    public static void ShowShowFinanceCardDoneUI(ClerkData mgrCDA, FinanceCardVO fcVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        // This depends on InitUI having set Instance, and on ShowUI having created clerkUI before
        // RenderPanel runs.
        Instance.RenderPanel(mgrCDA, fcVO);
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
    /// 构造函数
    /// </summary>
    public ShowFinanceCardDoneUI(GameObject _assets) : base(_assets) { }

    /// <summary>
    /// 初始化UI
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        RectTransform panel = GetComponentByChild<RectTransform>("Done");
        img_card = panel.GetComponentByChild<Image>("img_card");
        txt = panel.Find("txt").GetComponent<Text>();

        clerkCon = panel.Find("manager");
        // The runner is created once here. RenderPanel starts it and HideUI stops it.
        runner = new GameRunner(RunnerHandle, 0, 0);

        Instance = this;
    }

    /// <summary>
    /// 初始化文字
    /// </summary>
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt.text = configMgr.gameTextDic["20_17"];
    }

    /// <summary>
    /// 显示本界面
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        clerkUI = ClerkImageUI.GetNewEntity();
        clerkUI.SetParent(clerkCon);
        clerkUI.transfrom.localScale = Vector3.one;
        clerkUI.transfrom.anchoredPosition = Vector2.zero;

        //播放结束音效
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_bingo");
    }

    /// <summary>
    /// 隐藏本界面
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        UITools.RecoveryUIEntity(clerkUI);
        clerkUI = null;
        runner.Stop();
        if (onCompleteDispatcher != null) {
            // All listeners are dropped on every hide, so a subscription to OnComplete lasts for
            // one showing only.
            onCompleteDispatcher.RemoveAllListener();
        }
    }

    /// <summary>
    /// 面板显示
    /// </summary>
    private void RenderPanel(ClerkData mgrCDA, FinanceCardVO fcVO)
    {
        // The card sprite is loaded from Resources using the card's icon name under
        // Image/ProductIcon/FinanceCard/.
        img_card.sprite = Resources.Load<Sprite>("Image/ProductIcon/FinanceCard/" + fcVO.icon);

        // When the clerk is null, the portrait is hidden and only the card and text remain.
        if (mgrCDA == null) {
            clerkUI.HideUI();
        } else {
            clerkUI.SetData(mgrCDA);
            clerkUI.ShowUI();
        }

        // The countdown is in seconds, and RunnerHandle reduces it on every tick.
        time = 2;
        runner.Start();
    }

    /// <summary>
    /// Runner方法
    /// </summary>
    private void RunnerHandle(float t)
    {
        // Unscaled delta time keeps the countdown running even when Time.timeScale is 0.
        time -= Time.unscaledDeltaTime;
        if (time <= 0) {
            //派发完成事件
            if (onCompleteDispatcher != null) {
                // The event fires before the hide request, because HideUI removes all OnComplete
                // listeners.
                onCompleteDispatcher.Dispatcher(null);
            }
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        }
    }
}
