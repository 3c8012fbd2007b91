/*
 * Pop-layer notice that fills a text template with the ticket count, train code and destination
 * name, then starts a runner. When the runner calls RunnerHandle, OnComplete listeners are
 * notified and the panel hides itself. HideUI stops the runner and removes all OnComplete
 * listeners, so each showing needs fresh subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowBuyTicketSuccessUI : BaseCustomUI
{
    public const string UIName = "ShowBuyTicketSuccessUI";
    private static ShowBuyTicketSuccessUI Instance;

    private Text txt;
    private Text txt_info;
    private GameRunner runner;

    private static EventDispatcher<EventData> onCompleteDispatcher;

    public ShowBuyTicketSuccessUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        RectTransform bg = GetComponentByChild<RectTransform>("bg");
        txt = bg.GetComponentByChild<Text>("txt");
        txt_info = bg.GetComponentByChild<Text>("txt_info");

        // Not started until RenderPanel, so the notice's timing begins when content is filled in.
        runner = new GameRunner(RunnerHandle, 2f);

        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt.text = configMgr.gameTextDic["20_1"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
    }

    public override void HideUI()
    {
        base.HideUI();
        // Stopping here keeps a pending runner call from dispatching after the panel has already
        // closed.
        runner.Stop();
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.RemoveAllListener();
        }
    }

    public static void ShowShowBuyTicketSuccessUI(StationInfoData siDA , int count)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.RenderPanel(siDA , count);
    }

    private void RenderPanel(StationInfoData siDA , int count)
    {
        string _str = configMgr.gameTextDic["20_2"];
        // Each Replace swaps every occurrence of its placeholder and leaves the text unchanged if
        // it is absent. For example, count 3 turns "[count]" into "3".
        _str = _str.Replace("[count]", count.ToString());
        _str = _str.Replace("[code]", siDA.TrainCode);
        _str = _str.Replace("[name]", siDA.siVO.destinationName);
        txt_info.text = _str;
        runner.Start();
    }

    private void RunnerHandle(float t)
    {
        // Dispatch has to come before HideUI, because HideUI removes all OnComplete listeners.
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher();
        }
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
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
}
