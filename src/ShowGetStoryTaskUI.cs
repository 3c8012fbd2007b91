/*
 * Shows a black-screen panel announcing either a new story task or a new story clue, depending on
 * which static entry point is called. Both entry points open the panel through UIManager and then
 * render through the static Instance captured in InitUI, so InitUI must have run by the time
 * ShowUI returns. The title and body keys differ per mode, while the confirm label is set once in
 * RenderUIText. Showing plays a sound and sends PAUSE_GAME, hiding sends PLAY_GAME, and confirming
 * hides the panel and then fires OnComplete.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowGetStoryTaskUI : BaseCustomUI
{

    /// <summary>
    /// Set in InitUI and read by the static entry points; it is null until this panel's InitUI
    /// runs.
    /// </summary>
    private static ShowGetStoryTaskUI Instance;
    private static EventDispatcher<EventData> onCompleteDispatcher;
    public const string UIName = "ShowGetStoryTaskUI";

    private Button btn_confirm;
    private Text txt_taskContent;
    private Text txt_title;

    public static void ShowGetStoryTask(StoryVO storyVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        Instance.RenderTask(storyVO);
    }

    public static void ShowGetStoryClue(StoryVO storyVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        Instance.RenderClue(storyVO);
    }

    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if (onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    public ShowGetStoryTaskUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        var panel = GetComponentByChild<RectTransform>("panel"); ;
        txt_title = panel.Find("txt_title").GetComponent<Text>();
        btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");
        var img_bg = panel.GetComponentByChild<RectTransform>("img_bg"); ;
        txt_taskContent = img_bg.GetComponentByChild<Text>("txt_taskContent");

        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
    }


    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();

        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_done2");

        var data = new EventData("PAUSE_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();

        var data = new EventData("PLAY_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    /// <summary>
    /// 确认按钮
    /// </summary>
    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();

        BaseSingle<UIManager>.GetInstance().HideUI(UIName);

        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    /// <summary>
    /// 刷新任务
    /// </summary>
    private void RenderTask(StoryVO storyVO)
    {
        txt_title.text = configMgr.gameTextDic["20_25"];
        // The body is a fixed prefix from text 20_26, a line break, then the task text, so a task
        // text "X" shows as two lines: the prefix, then X.
        txt_taskContent.text = configMgr.gameTextDic["20_26"] + "\n" + storyVO.taskContentText;
    }

    /// <summary>
    /// 刷新情报
    /// </summary>
    private void RenderClue(StoryVO storyVO)
    {
        txt_title.text = configMgr.gameTextDic["20_27"];
        // Same layout as RenderTask, but with keys 20_27 and 20_28 and the clue text.
        txt_taskContent.text = configMgr.gameTextDic["20_28"] + "\n" + storyVO.storyClueText;
    }
}
