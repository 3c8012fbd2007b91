/*
 * Shows a popup saying the attempt to bring in a designated visitor failed, with the chief PR
 * officer's portrait, a talk line, a content text and a confirm button. ShowShowFindVisitorFailUI
 * opens it on the pop layer through UIManager. ShowUI takes a pooled portrait, hooks the button,
 * fills the content from the clerk's colored name, plays a sound and sends PAUSE_GAME carrying
 * this panel. HideUI returns the portrait, unhooks the button and sends PLAY_GAME. Confirm hides
 * the panel by name, then fires the shared OnComplete dispatcher.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ShowFindVisitorFailUI.cs
/// 面板-企划书指定访客失败
/// (ref: uiPrefab: ShowFindVisitorFailUI.prefab)
/// </summary>
public class ShowFindVisitorFailUI : BaseCustomUI
{
    /// <summary>
    /// 企划书指定访客失败的监听器
    /// </summary>
    private static EventDispatcher<EventData> onCompleteDispatcher;

    //====================================================

    /// <summary>
    /// UIName
    /// </summary>
    public const string UIName = "ShowFindVisitorFailUI";

    /// <summary>
    /// 标题
    /// </summary>
    private Text txt_title;

    /// <summary>
    /// 对话
    /// </summary>
    private TalkUI talkUI;

    /// <summary>
    /// 确认按钮
    /// </summary>
    private Button btn_confirm;

    /// <summary>
    /// 内容文本
    /// </summary>
    private Text txt_content;

    /// <summary>
    /// 员工父层
    /// </summary>
    private Transform clerkCon;

    /// <summary>
    /// 员工头像
    /// </summary>
    private ClerkImageUI clerkUI;

    //====================================================

    /// <summary>
    /// 显示企划书指定访客失败的界面
    /// </summary>
    public static void ShowShowFindVisitorFailUI()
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
            if (onCompleteDispatcher == null) {
                // The dispatcher is static and made on first access. This class never clears it,
                // so listeners persist between showings.
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    /// <summary>
    /// 构造方法
    /// </summary>
    public ShowFindVisitorFailUI(GameObject _assets) : base(_assets) { }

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
        // panel is moved to the inner pnl_content/ani_mask node, and the content text is looked up
        // there.
        panel = panel.GetComponentByChild<RectTransform>("pnl_content").GetComponentByChild<RectTransform>("ani_mask");
        txt_content = panel.GetComponentByChild<Text>("txt_content");
    }

    /// <summary>
    /// 初始化文字
    /// </summary>
    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["20_19"];
        talkUI.SetTalkString(configMgr.gameTextDic["20_20"]);
        // The confirm label is written to the button's child named Text, using key b_2.
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
    }

    /// <summary>
    /// 显示本界面时需要传递的参数 
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        // A new pooled portrait is taken on each ShowUI, and HideUI recovers it and nulls the
        // field.
        clerkUI = ClerkImageUI.GetNewEntity();
        clerkUI.SetParent(clerkCon);
        clerkUI.transfrom.localScale = Vector3.one;
        clerkUI.transfrom.anchoredPosition = Vector2.zero;
        AddListener();
        // This comes after the portrait is set up, because RenderPanel fills clerkUI.
        RenderPanel();
        //播放音效
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_popDown");
        // PAUSE_GAME carries this panel as "ui". HideUI sends PLAY_GAME with the same parameter to
        // undo it.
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
        // Removing the handler first ensures it is attached once, however many times AddListener
        // is called.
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
        // The panel is hidden before the completion event. The dispatcher exists only if
        // OnComplete has been read.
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
        //我的首席员工
        ClerkData mgrCDA;
        // The lookup uses ClerkJobType.首席公关官. Its return value is ignored and ColorName is read
        // below, so that clerk must exist.
        BaseSingle<ClerkManager>.GetInstance().TryGetStoreMgr(ClerkJobType.首席公关官, out mgrCDA);
        clerkUI.SetData(mgrCDA);

        // Each [name] in text 20_21 is replaced with the clerk's colored name.
        string str = configMgr.gameTextDic["20_21"].Replace("[name]", mgrCDA.ColorName);
        txt_content.text = str;
    }

}
