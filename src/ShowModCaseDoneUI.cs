/*
 * Shows a timed popup with a case picture and a blueprint description, and closes itself after
 * about nine seconds of unscaled time. The entry point opens the panel, then RenderPanel sets the
 * content, resets the countdown and starts the GameRunner. The runner's RunnerHandle decrements
 * the countdown and, when it expires, fires OnComplete and hides the panel. HideUI stops the
 * runner and clears all OnComplete listeners, so each subscription lasts for one showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowModCaseDoneUI : BaseCustomUI
{

    private static ShowModCaseDoneUI Instance;
    private static EventDispatcher<EventData> onCompleteDispatcher;
    public const string UIName = "ShowModCaseDoneUI";

    private Text txt;
    private Text txt_resault;
    private Image img_item;

    private GameRunner runner;

    private float time;

    public static void ShowShowModCaseDoneUI(CaseVO caseVO, CaseBlueprintVO cbVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.RenderPanel(caseVO, cbVO);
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

    public ShowModCaseDoneUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        var panel = GetComponentByChild<RectTransform>("Done");

        txt = panel.Find("txt").GetComponent<Text>();
        txt_resault = panel.GetComponentByChild<Text>("txt_resault");
        img_item = panel.GetComponentByChild<Image>("item");

        runner = new GameRunner(RunnerHandle, 0f, 0f);

        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt.text = configMgr.gameTextDic["20_29"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_processing");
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

    /// <summary>
    /// 刷新面板
    /// </summary>
    private void RenderPanel(CaseVO caseVO, CaseBlueprintVO cbVO)
    {
        img_item.sprite = Resources.Load<Sprite>("Image/CaseMini/" + caseVO.assets);
        txt_resault.text = cbVO.desc;
        // Reset on each render, so showing the panel again starts a full nine-second countdown.
        time = 9;
        runner.Start();
    }

    private void RunnerHandle(float t)
    {
        // Using unscaled delta time keeps the countdown running even when the game's time scale is
        // changed.
        time -= Time.unscaledDeltaTime;

        if (time <= 0)
        {
            if (onCompleteDispatcher != null)
            {
                // The dispatch must come before the hide, because HideUI removes every OnComplete
                // listener and a dispatch after it would reach none.
                onCompleteDispatcher.Dispatcher(null);
            }

            BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        }
    }
}
