/*
 * Shows the end-of-meeting report. The travel team's report lines appear one by one in a scroll
 * view, after which the leader clerk's image, the next hint and the confirm button are revealed.
 * ShowUI takes a pooled clerk image and calls RenderPanel, which reads the station's travel data,
 * hides the button, hint and clerk, hides reused line items and starts RenderTravelInfo. That
 * coroutine fills items from GetItem every half second of real time and reveals the hidden parts
 * at the end. Confirm hides the panel, then fires OnConfirm.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 开会结束界面
/// </summary>
public class ShowStationReportEndUI : BaseCustomUI
{
    private static ShowStationReportEndUI Instance;
    public static void ShowShowStationReportEndUI()
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
    }

    private static EventDispatcher<EventData> onConfirmDispatcher;
    public static EventDispatcher<EventData> OnConfirm
    {
        get
        {
            return onConfirmDispatcher ?? (onConfirmDispatcher = new EventDispatcher<EventData>());
        }
    }

    public ShowStationReportEndUI(GameObject _assets) : base(_assets)
    {
    }

    public const string UIName = "ShowStationReportEndUI";
    private Text txt;
    private Button btn;
    private Text txt_next;
    private TalkUI talkUI;
    private Transform clerkCon;
    private ClerkImageUI clerkUI;
    private ScrollRect scr;
    private RectTransform itemCon;
    /// <summary>
    /// Line items are kept across showings and reused by index through GetItem.
    /// </summary>
    private List<ShowStationReportEndItemUI> itemList;
    protected override void InitUI()
    {
        base.InitUI();
        txt = transfrom.Find("txt").GetComponent<Text>();
        btn = GetComponentByChild<Button>("btn");
        txt_next = transfrom.Find("txt_next").GetComponent<Text>();
        scr = GetComponentByChild<ScrollRect>("scrView");
        itemCon = scr.transform.GetComponentByChild<RectTransform>("itemCon");
        clerkCon = transfrom.Find("ClerkImageUI");
        // The talk bubble is built once over the existing child object; its text is set in
        // RenderUIText.
        talkUI = new TalkUI(clerkCon.Find("TalkUI").gameObject);
        itemList = new List<ShowStationReportEndItemUI>();
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt.text = configMgr.gameTextDic["20_73"];
        talkUI.SetTalkString(configMgr.gameTextDic["20_74"]);
        this.txt_next.text = configMgr.gameTextDic["20_39"];
    }

    /// <summary>
    /// 显示UI
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        clerkUI = ClerkImageUI.GetNewEntity();
        clerkUI.SetParent(clerkCon);
        clerkUI.transfrom.localScale = Vector3.one;
        clerkUI.transfrom.anchoredPosition = Vector2.zero;
        AddListener();
        RenderPanel();
        EventData eData = new EventData("PAUSE_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();
        // Returns the clerk image taken in ShowUI to its pool.
        UITools.RecoveryUIEntity(clerkUI);
        clerkUI = null;
        RemoveListener();
        EventData eData = new EventData("PLAY_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
    }
    protected override void AddListener()
    {
        RemoveListener();
        btn.onClick.AddListener(OnBtnConfirmClickHandle);
    }
    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }
    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        if (onConfirmDispatcher != null)
        {
            onConfirmDispatcher.Dispatcher(null);
        }
    }

    public void RenderPanel()
    {
        TeamtravelData TDA = BaseSingle<GameManager>.GetInstance().GameStation.travelDA;
        // The clerk shown is the travel team's leader.
        ClerkData clerkData = BaseSingle<GameManager>.GetInstance().GetClerk(TDA.leaderId);
        clerkUI.SetData(clerkData);
        btn.gameObject.SetActive(false);
        txt_next.gameObject.SetActive(false);
        // These stay hidden until every report line has been shown.
        clerkUI.parent.gameObject.SetActive(false);

        List<string> listStr = TDA.GetTravelInfo();
        // Hides every item from a previous showing; RenderTravelInfo shows again only as many as
        // there are lines.
        foreach (var item in itemList)
        {
            item.HideUI();
        }

        GameRunner.CurrMainRunner.StartCoroutine(RenderTravelInfo(listStr));
        // StartCoroutine runs the first iteration at once, so this reset to the top lands after
        // the first line's scroll to the bottom.
        scr.verticalNormalizedPosition = 1;
    }

    IEnumerator RenderTravelInfo(List<string> list)
    {
        int index = 0;
        // The loop consumes the given list from the front. Example: three lines fill items 0, 1
        // and 2, and the button appears after 1.5 seconds; an empty list reveals it at once.
        while (list.Count > 0)
        {
            string tempStr = list[0];
            list.RemoveAt(0);
            ShowStationReportEndItemUI item = GetItem(index++);
            item.ShowUI();
            item.SetText(tempStr);
            // 滑动到底部
            scr.verticalNormalizedPosition = 0;
            yield return new WaitForSecondsRealtime(0.5f);
        }
        clerkUI.parent.gameObject.SetActive(true);
        btn.gameObject.SetActive(true);
        txt_next.gameObject.SetActive(true);
    }

    private ShowStationReportEndItemUI GetItem(int index)
    {
        ShowStationReportEndItemUI item;
        // An item is reused when one exists at this index; otherwise one is created under itemCon
        // and appended, so the list only grows.
        if (index < itemList.Count)
        {
            item = itemList[index];
        }
        else
        {
            item = ShowStationReportEndItemUI.GetNewEntity();
            item.SetParent(itemCon);
            itemList.Add(item);
        }
        return item;
    }
}

/// <summary>
/// One report line, instantiated from the UI/ShowStationReportEndItemUI prefab in Resources each
/// time GetNewEntity is called.
/// </summary>
public class ShowStationReportEndItemUI : BaseUI
{
    private Text txt_content;
    public static ShowStationReportEndItemUI GetNewEntity()
    {
        return new ShowStationReportEndItemUI(Object.Instantiate<GameObject>(Resources.Load<GameObject>("UI/ShowStationReportEndItemUI")));
    }
    public ShowStationReportEndItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        txt_content = GetComponentByChild<Text>("txt_content");
    }
    public void SetText(string str)
    {
        txt_content.text = str;
    }
}
