/*
 * Main in-game HUD showing money, coins, day, clock, clerk count and a five-step feedback meter.
 * InitUI looks up the widgets and stores the screen in a static Instance. The static
 * SetTimeRunning can therefore be called from anywhere: it always records the flag, but updates
 * the clock only while the panel is shown, and ShowUI applies the stored flag later. ShowUI
 * subscribes to GameManager, currency and feedback events and then draws every field; HideUI
 * unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主界面
/// </summary>
public class MainUI : BaseCustomUI
{
    /// <summary>
    /// 当前主界面实例
    /// </summary>
    static MainUI Instance;

    /// <summary>
    /// 时间是否在走
    /// </summary>
    static bool IsTimeRunnig = false;

    public const string UIName = "MainUI";

    /// <summary>
    /// Switches the clock between running and paused. While running it shows either the closing
    /// text or the formatted time, and while paused it shows the paused text; clocking and pause
    /// are toggled as opposites.
    /// </summary>
    public static void SetTimeRunning(bool boo)
    {
        IsTimeRunnig = boo;
        if (null != Instance && Instance.isShow)
        {
            if (boo)
            {
                // This uses GameTime, whereas the time-change handler uses GamePassTime; the
                // remainder after dividing by 86400 is compared with storeCloseTime to choose the
                // closing text 27_2.
                if(BaseSingle<GameManager>.GetInstance().GameTime % 86400 == GameConst.storeCloseTime)
                     Instance.txt_time.text = BaseSingle<ConfigManager>.GetInstance().gameTextDic["27_2"];
                else
                    Instance.txt_time.text = DateTimeUtility.FormatTime2(BaseSingle<GameManager>.GetInstance().GameTime);
                Instance.clocking.SetActive(true);
                Instance.pause.SetActive(false);
            }
            else
            {
                Instance.txt_time.text = BaseSingle<ConfigManager>.GetInstance().gameTextDic["27_3"];
                Instance.clocking.SetActive(false);
                Instance.pause.SetActive(true);
            }
        }
    }
    #region 定义

    /// <summary>
    /// 钱的文本
    /// </summary>
    UnityEngine.UI.Text txt_cash;
    /// <summary>
    /// 币的文本
    /// </summary>
    UnityEngine.UI.Text txt_coin;
    /// <summary>
    /// 日期
    /// </summary>
    UnityEngine.UI.Text txt_date;
    /// <summary>
    /// 开店时间
    /// </summary>
    UnityEngine.UI.Text txt_time;
    /// <summary>
    /// 店员数量
    /// </summary>
    UnityEngine.UI.Text txt_clerk;
    /// <summary>
    ///  反馈按钮
    /// </summary>
    UnityEngine.UI.Button btn_feedback;
    /// <summary>
    /// bedList
    /// </summary>
    List<Image> bedList;
    /// <summary>
    /// goodList
    /// </summary>
    List<Image> goodList;

    /// <summary>
    /// clocking and pause are icons of which exactly one is active once ShowUI or SetTimeRunning
    /// has run.
    /// </summary>
    GameObject clocking;
    GameObject pause;

    /// <summary>
    /// Last GamePassTime read, kept by the time handler and RenderPanel.
    /// </summary>
    int gameTime;

    /// <summary>
    /// 游戏管理
    /// </summary>
    private GameManager gameMgr;
    #endregion
    public MainUI(GameObject _assets) : base(_assets)
    {

    }
    #region 接口
    protected override void InitUI()
    {
        base.InitUI();
        var panel = GetComponentByChild<RectTransform>("panel");
        txt_cash = UIUtility.GetComponentByChild<Text>(panel, "txt_cash");
        txt_coin = UIUtility.GetComponentByChild<Text>(panel, "txt_coin");
        txt_date = UIUtility.GetComponentByChild<Text>(panel, "txt_date");
        txt_time = UIUtility.GetComponentByChild<Text>(panel, "txt_time");
        txt_clerk = UIUtility.GetComponentByChild<Text>(panel, "txt_clerk");
        btn_feedback = UIUtility.GetComponentByChild<Button>(panel, "btn_feedback");
        var con = UIUtility.GetComponentByChild<RectTransform>(panel, "feedbackCon");
        bedList = new List<Image>();
        goodList = new List<Image>();
        // i runs from 1 to 5, so the children bad1..bad5 and good1..good5 sit at list indexes
        // 0..4; SetFeedbackLevel relies on five entries in each list.
        for (int i = 1; i < 6; i++)
        {
            bedList.Add(UIUtility.GetComponentByChild<Image>(con, "bad"+i));
            goodList.Add(UIUtility.GetComponentByChild<Image>(con, "good" + i));
        }

        con = UIUtility.GetComponentByChild<RectTransform>(panel, "timer");
        clocking = con.Find("clocking").gameObject;
        pause = con.Find("pause").gameObject;

        gameMgr = BaseSingle<GameManager>.GetInstance();
        // Instance is set after every field is found, so SetTimeRunning never reaches a half-built
        // screen.
        Instance = this;
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        RenderPanel();
        // Brings the icons in line with the stored flag, because SetTimeRunning calls made while
        // hidden skip the UI.
        if (IsTimeRunnig)
        {
            clocking.SetActive(true);
            pause.SetActive(false);
        }
        else
        {
            clocking.SetActive(false);
            pause.SetActive(true);
        }
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        // Removing first keeps a repeated ShowUI from subscribing twice.
        RemoveListener();
        StoreStateEventDispatcher.onGameCurrencyChange.AddListener(OnMoneyChangeHandle);
        gameMgr.onGameTimeChange.AddListener(OnGameTimeChangeHandle);
        gameMgr.onGameDayChange.AddListener(OnGameDayChangeHandle);
        gameMgr.OnMyClerkChange.AddListener(OnMyClerkChangeHnadle);
        btn_feedback.onClick.AddListener(OnBtnFeedbackClickHandle);
        eventMgr.AddListener("FEEDBACK_EFFECT_UPDATE", OnFeedbackUpdateHandle);
    }

    protected override void RemoveListener()
    {
        StoreStateEventDispatcher.onGameCurrencyChange.RemoveListener(OnMoneyChangeHandle);
        gameMgr.onGameTimeChange.RemoveListener(OnGameTimeChangeHandle);
        gameMgr.onGameDayChange.RemoveListener(OnGameDayChangeHandle);
        gameMgr.OnMyClerkChange.RemoveListener(OnMyClerkChangeHnadle);
        btn_feedback.onClick.RemoveListener(OnBtnFeedbackClickHandle);
        eventMgr.RemoveListener("FEEDBACK_EFFECT_UPDATE", OnFeedbackUpdateHandle);
    }
    #endregion
    #region 事件处理
    void OnFeedbackUpdateHandle(EventData e)
    {
        SetFeedbackLevel();
    }
    void OnMyClerkChangeHnadle(EventData e)
    {
        txt_clerk.text = gameMgr.GetClerkDic().Count + "/" + gameMgr.MaxClerkCount;
    }

    /// <summary>
    /// Greys all ten icons, then colours the first |level| icons of one row: green in the good row
    /// when the level is above zero, otherwise red in the bad row. With level -3, bad1..bad3 turn
    /// red; with 0, everything stays grey; with 8, the clamp gives 5 and all good icons turn green.
    /// </summary>
    public void SetFeedbackLevel()
    {

        int l = BaseSingle<FeedbackManager>.GetInstance().GetFeedbackLevel();
        // The clamp keeps num at 5 or below, which is the size of each list.
        l = Mathf.Clamp(l, -5, 5);
        for (int i = 0; i < 5; i++) {
            bedList[i].color = Color.gray;
            goodList[i].color = Color.gray;
        }

        List<Image> l2;
        Color c;
        if (l > 0)
        {
            l2 = goodList;
            c = Color.green;
        }
        else
        {
            l2 = bedList;
            c = Color.red;
        }

        int num = Mathf.Abs(l);
        for(int i = 0;i < num; i++)
        {
            l2[i].color = c;
        }
    }

    private void OnBtnFeedbackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        FeedbackUI.ShowTodayInfo();
    }
    private void OnGameDayChangeHandle(EventData e)
    {
        // The [day] placeholder gets GetCurrDay() + 1, so day 0 shows as 1.
        txt_date.text = configMgr.gameTextDic["27_4"].Replace("[day]", (gameMgr.GetCurrDay() + 1).ToString());
    }
    private void OnMoneyChangeHandle(EventData e)
    {
        RefreshMoney();
    }
    private void RefreshMoney()
    {
        int money = gameMgr.GetStoreCurrency(StoreCurrencyType.金钱);
        txt_cash.text = money + "";
        // Colours the cash text by sign: green above zero, red below, white at zero.
        if (money > 0)
            txt_cash.color = Color.green;
        else if (money < 0)
            txt_cash.color = Color.red;
        else
            txt_cash.color = Color.white;

        txt_coin.text = gameMgr.GetStoreCurrency(StoreCurrencyType.铜钱)+ "";
    }

    private void OnGameTimeChangeHandle(EventData e)
    {
        gameTime = gameMgr.GamePassTime;
        // At closing time the clock shows the 27_2 text instead of a time.
        if (gameTime % 86400 == GameConst.storeCloseTime)
        {
            txt_time.text = configMgr.gameTextDic["27_2"];
        }
        else
        {
            txt_time.text = DateTimeUtility.FormatTime2(gameTime);
        }
        
    }
    #endregion
    /// <summary>
    /// 设置界面
    /// </summary>
    private void RenderPanel()
    {
        RefreshMoney();
        txt_coin.text = gameMgr.GetStoreCurrency(StoreCurrencyType.铜钱) + "";
        txt_date.text = configMgr.gameTextDic["27_4"].Replace("[day]", (gameMgr.GetCurrDay() + 1).ToString());

        gameTime = gameMgr.GamePassTime;
        // Formats the time directly with no closing-time check; the next time-change event
        // reapplies that check.
        txt_time.text = DateTimeUtility.FormatTime2(gameTime);
        txt_clerk.text = gameMgr.GetClerkDic().Count + "/" + gameMgr.MaxClerkCount;
        SetFeedbackLevel();
    }

}
