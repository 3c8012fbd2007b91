/*
 * Shows a short announcement when a talent starts, with its name and one of three TalentItemUI
 * slots chosen by the talent's type. ShowShowTalentBeginUI opens the panel and calls RenderPanel
 * through the static Instance. RenderPanel fills the matching slot, hides the other two and starts
 * a three-second countdown. RunnerHandle counts down in unscaled time, fires OnComplete and asks
 * UIManager to hide the panel. HideUI stops the runner and removes every OnComplete listener.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金手指启动UI
/// </summary>
public class ShowTalentBeginUI : BaseCustomUI
{
    private static ShowTalentBeginUI Instance;
    public static void ShowShowTalentBeginUI(TalentVO tVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.RenderPanel(tVO);
    }
    private static EventDispatcher<EventData> onCompleteDispatcher;
    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            return onCompleteDispatcher ?? (onCompleteDispatcher = new EventDispatcher<EventData>());
        }
    }

    public ShowTalentBeginUI(GameObject _assets) : base(_assets)
    {
    }

    /// <summary>
    /// UI name
    /// </summary>
    public const string UIName = "ShowTalentBeginUI";

    private Text txt_name;
    private Text txt;
    private TalentItemUI infoItem1;
    private TalentItemUI infoItem2;
    private TalentItemUI infoItem3;
    protected override void InitUI()
    {
        base.InitUI();
        RectTransform Begin = GetComponentByChild<RectTransform>("Begin");
        this.txt = Begin.Find("txt").GetComponent<Text>();
        txt_name = Begin.GetComponentByChild<Text>("txt_name");
        Begin = Begin.GetComponentByChild<RectTransform>("talentCon");
        // The three slots are built once, each from GetNewEntity with 1, 2 or 3, and all sit at
        // the origin of talentCon.
        infoItem1 = TalentItemUI.GetNewEntity(1);
        infoItem2 = TalentItemUI.GetNewEntity(2);
        infoItem3 = TalentItemUI.GetNewEntity(3);
        infoItem1.SetParent(Begin);
        infoItem2.SetParent(Begin);
        infoItem3.SetParent(Begin);
        infoItem1.transfrom.anchoredPosition = Vector2.zero;
        infoItem2.transfrom.anchoredPosition = Vector2.zero;
        infoItem3.transfrom.anchoredPosition = Vector2.zero;
        runner = new GameRunner(RunnerHandle, 0f, 0f);
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        this.txt.text = configMgr.gameTextDic["20_75"];
    }

    public override void HideUI()
    {
        base.HideUI();
        runner.Stop();
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.RemoveAllListener();
        }
    }


    private void RenderPanel(TalentVO tVO)
    {
        txt_name.text = tVO.name;
        // Type 1 uses slot 1, type 2 uses slot 2, and any other value, such as 0 or 4, falls to
        // slot 3.
        if (tVO.type == 1)
        {
            infoItem1.ShowUI();
            infoItem1.SetData(tVO);
            infoItem2.HideUI();
            infoItem3.HideUI();
        }
        else if (tVO.type == 2)
        {
            infoItem2.ShowUI();
            infoItem2.SetData(tVO);
            infoItem1.HideUI();
            infoItem3.HideUI();
        }
        else
        {
            infoItem3.ShowUI();
            infoItem3.SetData(tVO);
            infoItem1.HideUI();
            infoItem2.HideUI();
        }
        // The countdown is reset before starting, so every showing waits the full three seconds.
        time = 3;
        runner.Start();
    }

    GameRunner runner;
    private float time;
    private void RunnerHandle(float t)
    {
        time -= Time.unscaledDeltaTime;
        if (time <= 0)
        {
            // The dispatch comes before the hide request, since HideUI clears OnComplete's
            // listeners.
            if (onCompleteDispatcher != null)
            {
                onCompleteDispatcher.Dispatcher(null);
            }
            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        }
    }
}
