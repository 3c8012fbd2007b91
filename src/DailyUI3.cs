/*
 * Runs the end-of-day summary screen. A black mask fades in, the income panel plays, the Next
 * button moves to the clerk panel, and a confirmed clerk step fades the mask out. Newly reached
 * rank titles then pop one after another, and OnComplete fires at the end. ShowDailyUI is the
 * entry point and works through the static Instance, which InitUI sets. Both fades run as
 * coroutines on GameRunner.CurrMainRunner and use unscaled time, so they proceed regardless of
 * Time.timeScale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyUI3 : BaseCustomUI
{
    /// <summary>
    /// Assigned at the end of InitUI; ShowDailyUI dereferences it, so an instance must have been
    /// initialised first.
    /// </summary>
    private static DailyUI3 Instance;
    /// <summary>
    /// Created lazily by the OnComplete getter; PopNewRankUp uses a null-conditional call, so
    /// nothing fires if no one has read OnComplete.
    /// </summary>
    private static EventDispatcher<EventData> OnCompleteDispatcher;
    public static void ShowDailyUI()
    {
        UIManager.GetInstance().ShowUI(UIName,UITools.BlackScreenLayer);
        Instance.StartDaily();
    }

    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            if(OnCompleteDispatcher == null)
                OnCompleteDispatcher = new EventDispatcher<EventData>();
            return OnCompleteDispatcher;
        }
    }

    public const string UIName = "DailyUI3";
    private Image img;
    private GameObject panel;
    private Text txt_date;
    private Button btn_next;
    private Transform panelCon;
    private GameObject tips;
    private TalkUI talkUI;
    private GameObject shareCon;
    private Button btn_share;
    
    private DailyIncomeUI incomeUI;
    private DailyFeedbackUI feedbackUI;
    private DailyClerkUI clerkUI;
    private DailyRegionUI regionUI;
    /// <summary>
    /// Keyed 1 income, 2 feedback, 3 clerk, 4 region; StartDaily hides all of them, and the flow
    /// then shows only income and clerk.
    /// </summary>
    private Dictionary<int,IDailyUIPanelUI> uiDic;
    /// <summary>
    /// Step counter: 1 while the income panel is up, 2 after Next moves to the clerk panel.
    /// </summary>
    private int index = 0;
    /// <summary>
    /// Filled by CheckOpenRankUp and drained one entry at a time by PopNewRankUp.
    /// </summary>
    private List<RankUpVO> newRankUpList;
    public DailyUI3(GameObject _assets):base(_assets)
    {
        
    }
    protected override void InitUI()
    {
        base.InitUI();
        img = transfrom.Find("UI_mask").GetComponent<Image>();
        Transform trans = transfrom.Find("panel");
        panel = trans.gameObject;
        txt_date = trans.Find("txt_date").GetComponent<Text>();
        btn_next = trans.Find("btn_next").GetComponent<Button>();
        btn_share = trans.Find("btn_share").GetComponent<Button>();
        tips = trans.Find("tips").gameObject;
        talkUI = new TalkUI(tips.transform.Find("TalkUI").gameObject);
        shareCon = trans.Find("shareCon").gameObject;
        panelCon = trans.Find("panelCon");

        // Each panel is parented under panelCon, centred at the origin and hidden until its step.
        uiDic = new Dictionary<int, IDailyUIPanelUI>();
        incomeUI = DailyIncomeUI.GetNewEntity();
        incomeUI.transfrom.SetParent(panelCon);
        incomeUI.transfrom.anchoredPosition = Vector2.zero;
        incomeUI.HideUI();
        uiDic.Add(1,incomeUI);

        feedbackUI = DailyFeedbackUI.GetNewEntity();
        feedbackUI.transfrom.SetParent(panelCon);
        feedbackUI.transfrom.anchoredPosition = Vector2.zero;
        feedbackUI.HideUI();
        uiDic.Add(2,feedbackUI);
        
        clerkUI = DailyClerkUI.GetNewEntity();
        clerkUI.transfrom.SetParent(panelCon);
        clerkUI.transfrom.anchoredPosition = Vector2.zero;
        clerkUI.HideUI();
        uiDic.Add(3,clerkUI);
        
        regionUI = DailyRegionUI.GetNewEntity();
        regionUI.transfrom.SetParent(panelCon);
        regionUI.transfrom.anchoredPosition = Vector2.zero;
        regionUI.HideUI();
        uiDic.Add(4,regionUI);
        
        newRankUpList = new List<RankUpVO>();
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        btn_next.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_7"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        // AddListener removes the handlers first, so repeated ShowUI calls do not stack click
        // handlers.
        AddListener();
        tips.SetActive(true);
        talkUI.SetTalkString("<color=#ffcc00>"+ BaseSingle<ConfigManager>.GetInstance().GetRandomGameTip() +"</color>", 20, 20);
        shareCon.SetActive(false);
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        // The clerk panel is the one still visible when the flow ends, so it is hidden explicitly.
        clerkUI.HideUI();
    }
    
    protected override void AddListener()
    {
        RemoveListener();
        btn_next.onClick.AddListener(OnBtnNextClickHandle);
        btn_share.onClick.AddListener(OnBtnShareClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_next.onClick.RemoveListener(OnBtnNextClickHandle);
        btn_share.onClick.RemoveListener(OnBtnShareClickHandle);
    }
    
    private void StartDaily()
    {
        // Starting from a transparent mask with everything hidden makes the fade-in begin on a
        // blank screen.
        img.color = Color.clear;
        foreach (var ui in uiDic.Values)
        {
            (ui as BaseUI).HideUI();
        }
        panel.SetActive(false);
        btn_next.gameObject.SetActive(false);
        btn_share.gameObject.SetActive(false);
        GameRunner.CurrMainRunner.StartCoroutine(RunnerChange());
    }

    private IEnumerator RunnerChange()
    {
        yield return new WaitForSecondsRealtime(1f);
        var startT = Time.unscaledTime;
        var co = new Color(0, 0, 0, 1f);
        var _time = 1f;
        do
        {
            // Color.Lerp clamps its factor to 1, so after one second the colour equals co exactly
            // and the loop ends; at 0.5 s the mask alpha is 0.5.
            img.color = Color.Lerp(Color.clear, co, (Time.unscaledTime-startT)/_time);
            yield return new WaitForEndOfFrame();
        } while (img.color != co);
        
        panel.SetActive(true);
        // Shows the current day plus one, e.g. GetCurrDay returning 4 displays 5.
        txt_date.text = configMgr.gameTextDic["10_1"].Replace("[day]", (BaseSingle<GameManager>.GetInstance().GetCurrDay() + 1).ToString());
        incomeUI.ShowUI();
        incomeUI.RenderPanel();
        index = 1;
        // Next and Share appear only once the income panel reports completion; the handler removes
        // itself on its first call.
        incomeUI.onComplete.AddListener(OnIncomeCompleteHandle);
    }

    private void OnIncomeCompleteHandle(EventData e)
    {
        eventMgr.Send("OVER_DAILY_INCOME");
        btn_next.gameObject.SetActive(true);
        btn_share.gameObject.SetActive(true);
        incomeUI.onComplete.RemoveListener(OnIncomeCompleteHandle);
    }
    
    private void OnBtnShareClickHandle()
    {
        UIManager.GetInstance().ShowUI("ShareUI",UITools.BlackScreenLayer);
        ShareUI.OnSelect.AddListener(eda =>
        {
            UIManager.GetInstance().HideUI("ShareUI");
            // The chosen share type comes back as the event's "type" parameter.
            int _ssType = eda.GetParameter<int>("type") ;

            shareCon.SetActive(true);
            btn_share.gameObject.SetActive(false);
            btn_next.gameObject.SetActive(false);
            // Buttons and tips are hidden so that the screenshot shows shareCon instead.
            tips.SetActive(false);
            eventMgr.Send("SHOW_SHARE_UI");
            // Registered before ShareScreenshot is called, so a completion sent during that call
            // is still received.
            eventMgr.AddListener("SHARE_IMAGE_COMPLETE",OnShareImageCompleteHandle);
            BaseSingle<SDKManager>.GetInstance().ShareScreenshot(_ssType);
        });
    }

    private void OnShareImageCompleteHandle(EventData e)
    {
        // Removes itself, then restores the buttons and tips that the share step hid.
        eventMgr.RemoveListener("SHARE_IMAGE_COMPLETE",OnShareImageCompleteHandle);
        eventMgr.Send("HIDE_SHARE_UI");
        shareCon.SetActive(false);
        btn_share.gameObject.SetActive(true);
        btn_next.gameObject.SetActive(true);
        tips.SetActive(true);
    }

    private void OnBtnNextClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // The first click only switches from the income panel to the clerk panel.
        if (index == 1)
        {
            incomeUI.HideUI();
            clerkUI.ShowUI();
            clerkUI.RenderPanel();
            index = 2;
            return;
        }
        
        // Later clicks close the screen only when ConfirmClerkRest returns true; otherwise index
        // stays 2 and the panel remains.
        var isSales = clerkUI.ConfirmClerkRest();
        if (!isSales) return;
        
        panel.SetActive(false);
        btn_next.gameObject.SetActive(false);
        
        GameRunner.CurrMainRunner.StartCoroutine(CloseDaily());
        
    }

    private IEnumerator CloseDaily()
    {
        var startT = Time.unscaledTime;
        var co = new Color(0, 0, 0, 1f);
        var _time = 1f;
        do
        {
            // Mirrors the fade-in from opaque to clear, ending when the clamped Lerp reaches
            // Color.clear.
            img.color = Color.Lerp(co, Color.clear, (Time.unscaledTime-startT)/_time);
            yield return new WaitForEndOfFrame();
        } while (img.color != Color.clear);
        UIManager.GetInstance().HideUI(UIName);

        // The stored total is read before it is updated, because CheckOpenRankUp needs the old
        // value as its lower bound.
        var totalTurnover = BaseSingle<GameManager>.GetInstance().TotalTurnoverExp;
        var today_turnover = BaseSingle<GameManager>.GetInstance().GetTodayIncomeData().Turnover;
        //当日总收入超过累计金额，检测一次是否有解锁新的称号
        CheckOpenRankUp(totalTurnover,today_turnover);
        
        // Keeps the highest single-day turnover; a lower day leaves the stored value unchanged.
        if (today_turnover > totalTurnover)
        {
            BaseSingle<GameManager>.GetInstance().TotalTurnoverExp = today_turnover;
        }
        
        PopNewRankUp();

    }

    private void PopNewRankUp()
    {
        // Removes the first title before showing it, and each popup's completion shows the next;
        // the empty list ends the chain by firing OnComplete.
        if (newRankUpList.Count > 0)
        {
            ShowProfitRecordUI.ShowShowRankUpUI(newRankUpList[0]);
            newRankUpList.RemoveAt(0);
            ShowProfitRecordUI.OnComplete.AddListener(e =>
            {
                // Clears every listener on that dispatcher, not only this lambda, before moving to
                // the next title.
                ShowProfitRecordUI.OnComplete.RemoveAllListener();
                PopNewRankUp();
            });
        }
        else
        {
            OnCompleteDispatcher?.Dispatcher(null);  
        }
    }

    /// <summary>
    /// Adds each rank whose exp is above total and at most today. With total 1000 and today 1500,
    /// ranks at 1200 and 1500 match, and ranks at 1000 and 1600 do not. When today does not exceed
    /// total, nothing matches.
    /// </summary>
    public void CheckOpenRankUp(int total,int today)
    {
        foreach (var value in BaseSingle<ConfigManager>.GetInstance().rankUpDic.Values)
        {
            if (value.exp > total && value.exp <= today)
            {
                newRankUpList.Add(value);
            }
        }
    }
}
