/*
 * Shows a popup saying the promotion plan design succeeded, with the chief designer's portrait,
 * fixed texts and a confirm button. ShowShowDesignSuccessUI opens it on the pop layer through
 * UIManager. ShowUI sets up a pooled portrait, hooks the button, renders the clerk's name, plays
 * sfx_bingo and sends PAUSE_GAME with this panel attached. HideUI undoes these steps and sends
 * PLAY_GAME. The confirm handler hides the panel by name, then fires the shared static OnComplete
 * dispatcher.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ShowDesignSuccessUI.cs
/// 面板-晋升企划书，设计成功的提示面板
/// (ref: uiPrefab: ShowDesignSuccessUI.prefab)
/// </summary>
public class ShowDesignSuccessUI : BaseCustomUI
{
    /// <summary>
    /// 晋升企划书，设计成功的监听器
    /// </summary>
    private static EventDispatcher<EventData> onCompleteDispatcher;

    //====================================================

    /// <summary>
    /// UIName
    /// </summary>
    public const string UIName = "ShowDesignSuccessUI";

    /// <summary>
    /// 确认按钮
    /// </summary>
    private Button btn_confirm;

    /// <summary>
    /// 内容1文本
    /// </summary>
    private Text txt_content1;

    /// <summary>
    /// 员工容器
    /// </summary>
    private Transform clerkCon;

    /// <summary>
    /// 员工头像
    /// </summary>
    private ClerkImageUI clerkUI;

    /// <summary>
    /// 标题文本
    /// </summary>
    private Text txt_title;

    /// <summary>
    /// 内容2文本
    /// </summary>
    private Text txt_content2;

    /// <summary>
    /// 对话面板
    /// </summary>
    private TalkUI talkUI;

    //====================================================

    /// <summary>
    /// 显示晋升企划书，设计成功的界面
    /// </summary>
    public static void ShowShowDesignSuccessUI()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
    }

    /// <summary>
    /// 面板显示完毕派发事件
    /// </summary>
    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            // This is lazily created and static, so every showing uses the same dispatcher.
            // Nothing in this class clears its listeners, so they remain registered after the
            // panel closes.
            if (onCompleteDispatcher == null) {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    /// <summary>
    /// 构造方法
    /// </summary>
    public ShowDesignSuccessUI(GameObject _assets) : base(_assets) { }

    /// <summary>
    /// 初始化UI
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
        RectTransform panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();
        talkUI = new TalkUI(panel.Find("TalkUI").gameObject);
        btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");
        clerkCon = panel.Find("clerkCon");
        // panel now points at pnl_content/ani_mask, and the two content texts are found beneath
        // it.
        panel = panel.GetComponentByChild<RectTransform>("pnl_content").GetComponentByChild<RectTransform>("ani_mask");
        txt_content1 = panel.GetComponentByChild<Text>("txt_content1");
        txt_content2 = panel.Find("txt_content2").GetComponent<Text>();
    }

    /// <summary>
    /// 初始化文字
    /// </summary>
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["20_10"];
        txt_content2.text = configMgr.gameTextDic["20_11"];
        talkUI.SetTalkString(configMgr.gameTextDic["20_12"]);
        // The label goes on the confirm button's child named Text, using key b_2.
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
    }

    /// <summary>
    /// 显示本界面时需要传递的参数 
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        // Each ShowUI takes a new pooled portrait and HideUI recovers it and nulls the field.
        // Showing twice without hiding in between would leave the first portrait unrecovered.
        clerkUI = ClerkImageUI.GetNewEntity();
        clerkUI.SetParent(clerkCon);
        clerkUI.transfrom.localScale = Vector3.one;
        clerkUI.transfrom.anchoredPosition = Vector2.zero;
        AddListener();
        // RenderPanel fills clerkUI, so it must come after the portrait is created above.
        RenderPanel();
        //播放音效
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_bingo");
        // This panel is passed under "ui" with PAUSE_GAME. HideUI sends PLAY_GAME with the same
        // parameter.
        EventData data = new EventData("PAUSE_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    /// <summary>
    /// 隐藏本界面
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        UITools.RecoveryUIEntity(clerkUI);
        clerkUI = null;
        RemoveListener();
        EventData data = new EventData("PLAY_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }
    /// <summary>
    /// 监听事件
    /// </summary>
    protected override void AddListener()
    {
        // Clearing the handler before adding it keeps a single click handler when AddListener is
        // called more than once.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    /// <summary>
    /// 移除监听事件
    /// </summary>
    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    /// <summary>
    /// 按下按钮
    /// </summary>
    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // The hide request comes first, then the completion event. That event fires only if
        // OnComplete was read at some point, which creates the dispatcher.
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        //派发完成事件
        if (onCompleteDispatcher != null) {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    /// <summary>
    /// 面板显示
    /// </summary>
    private void RenderPanel()
    {
        ClerkData data;
        // The found flag is not used and ColorName is read below, so a chief designer is expected
        // to be present.
        BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席设计师, out data);
        clerkUI.SetData(data);
        // The [name] placeholders in text 20_13 become the chief designer's colored name.
        txt_content1.text = configMgr.gameTextDic["20_13"].Replace("[name]", data.ColorName);
    }
}
