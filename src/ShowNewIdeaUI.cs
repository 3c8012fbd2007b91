/*
 * Shows a black-screen panel for a newly gained idea, with a visitor portrait and a line naming
 * the idea. The entry point opens the panel and fills it through the Instance set in InitUI. Two
 * static dispatchers are offered. OnConfirm fires only from the button handler, after it asks
 * UIManager to hide the panel. OnHide fires on every HideUI and then drops all its listeners, so
 * OnHide subscriptions last one showing while OnConfirm ones persist. Showing sends PAUSE_GAME and
 * hiding sends PLAY_GAME.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowNewIdeaUI : BaseCustomUI
{

    private static ShowNewIdeaUI Instance;
    private static EventDispatcher<EventData> onConfirmDispatcher;
    private static EventDispatcher<EventData> onHideDispatcher;
    public const string UIName = "ShowNewIdeaUI";

    private Button btn;
    private RawImage img;
    private Text txt_desc;
    private Text txt_next;

    public static void ShowShowNewIdeaUI(VisitorVO vVO, IdeaVO iVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        Instance.SetData(vVO, iVO);
    }

    public static EventDispatcher<EventData> OnConfirm
    {
        get
        {
            if (onConfirmDispatcher == null)
            {
                onConfirmDispatcher = new EventDispatcher<EventData>();
            }
            return onConfirmDispatcher;
        }
    }

    public static EventDispatcher<EventData> OnHide
    {
        get
        {
            if (onHideDispatcher == null)
            {
                onHideDispatcher = new EventDispatcher<EventData>();
            }
            return onHideDispatcher;
        }
    }

    public ShowNewIdeaUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        btn = GetComponentByChild<Button>("btn");
        txt_desc = GetComponentByChild<Text>("txt_desc");
        txt_next = GetComponentByChild<Text>("txt_next");

        // The portrait RawImage sits at VisitorImageUI/VisitorImageUI/img_icon/img, so the search
        // steps down one level at a time.
        var panel = GetComponentByChild<RectTransform>("VisitorImageUI");
        panel = panel.GetComponentByChild<RectTransform>("VisitorImageUI");
        panel = panel.GetComponentByChild<RectTransform>("img_icon");

        img = panel.GetComponentByChild<RawImage>("img");
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_next.text = configMgr.gameTextDic["20_39"];
    }

    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();

        var data = new EventData("PAUSE_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();

        if (onHideDispatcher != null)
        {
            onHideDispatcher.Dispatcher(null);
            // Listeners are dropped right after the dispatch, so each OnHide subscriber is called
            // for at most one hide.
            onHideDispatcher.RemoveAllListener();
        }

        var data = new EventData("PLAY_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHnadle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHnadle);
    }

    private void OnBtnClickHnadle()
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);

        if (onConfirmDispatcher != null)
        {
            onConfirmDispatcher.Dispatcher(null);
        }
    }

    private void SetData(VisitorVO vVO, IdeaVO iVO)
    {
        img.texture = Resources.Load<Texture>("Image/Npc/" + vVO.icon);
        // SetNativeSize resizes the RawImage to the loaded texture's pixel size, so portraits of
        // different sizes are not stretched into one frame.
        img.SetNativeSize();

        // The description is text 20_38, a space, and then the idea's ColorName.
        txt_desc.text = configMgr.gameTextDic["20_38"] + " " + iVO.ColorName;
    }
}
