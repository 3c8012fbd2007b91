/*
 * Lets the player raise a region's search rate from its computed default up to 100 with minus and
 * plus buttons, and shows what the chosen rate costs. RenderPanel must run before any button
 * press, because it sets advDA and defaultRate. Every change goes through RefreshSearchInfo, which
 * redraws the bar and the percentage bubble, recomputes the cost, sets which buttons can be
 * pressed and dispatches onSearchRateChange so listeners can read GetSearchRate and GetSearchCost.
 * Holding a button auto-repeats: a press starts pointDownRunner, which each tick calls whatever
 * runnerFun holds. OnBtnDown first waits 0.5 s, then hands over to OnPurchaseCountChange, which
 * steps every 0.05 s, and releasing the button clears runnerFun.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficePRRegionMapSettingUI : BaseCustomUI
{
    #region 事件
    public EventDispatcher<EventData> onSearchRateChange;
    #endregion
    private Text txt_name;
    private Image img_icon;
    private Text txt_1;
    private Text txt_2;

    private TalkUI talkUI;
    private Image img_addrate;
    private Image img_rate;

    Button btn_Minus;
    Button btn_Plus;
    Text txt_cost;

    int coefficient = 10;            //跳转的系数
    int cost;
    int setRate;
    int defaultRate;

    private ClerkData mgrCDA;
    public StoreOfficeAdvData advDA;

    /// <summary>
    /// Only the sign is read: positive makes the hold step upward, negative makes it step downward.
    /// </summary>
    float downX;                //在点击中用来判断方向
    /// <summary>
    /// Countdown in unscaled seconds, first the 0.5 s hold delay and then the 0.05 s gap between
    /// repeated steps.
    /// </summary>
    float delayTime;            //点击的延迟
    GameRunner pointDownRunner;         //点击长按需要的Runner
    /// <summary>
    /// Null tells OnPointDownRunnerHandle to stop the runner on its next tick, so clearing this
    /// field is how a hold ends.
    /// </summary>
    Action runnerFun;                   //Runner中实际要执行的方法
    MusicManager musicMgr;
    AudioSource sfx;

    public StoreOfficePRRegionMapSettingUI(GameObject _assets) : base(_assets) { }

    #region 容器控件相关

    protected override void InitUI()
    {
        base.InitUI();
        txt_name = GetComponentByChild<Text>("txt_name");
        img_icon = txt_name.transform.Find("img_icon").GetComponent<Image>();
        txt_1 = GetComponentByChild<Text>("txt_1");
        txt_2 = GetComponentByChild<Text>("txt_2");

        btn_Minus = GetComponentByChild<Button>("btn_Minus");
        btn_Plus = GetComponentByChild<Button>("btn_Plus");
        txt_cost = GetComponentByChild<Text>("txt_cost");

        Transform tf = transfrom.Find("sld");
        talkUI = new TalkUI(tf.Find("TalkUI").gameObject);
        img_addrate = tf.Find("img_addRate").GetComponent<Image>();
        img_rate = tf.Find("img_rate").GetComponent<Image>();

        musicMgr = BaseSingle<MusicManager>.GetInstance();
        sfx = musicMgr.GetSoundEffect("sfx_shortDu");
        // Looping keeps the sound going for the whole hold until release, reaching a limit or
        // hiding the panel stops it.
        sfx.loop = true;
        sfx.Stop();
        // Keeps the looping effect's volume matched to the sound-effect volume setting whenever
        // that setting changes.
        MusicManager.OnSoundEffectVolumeChange.AddListener((EventData e) => { sfx.volume = musicMgr.SoundEffectVolume; });

        pointDownRunner = new GameRunner(OnPointDownRunnerHandle, 0, 0);
        onSearchRateChange = new EventDispatcher<EventData>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_cost.transform.Find("txt").GetComponent<Text>().text = configMgr.gameTextDic["23_58"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();
        // Stops the loop in case the panel is hidden while a button is still held.
        sfx.Stop();
    }

    protected override void AddListener()
    {
        UIEventListener.Get(btn_Minus.gameObject).onDownHandler = OnMinusDownHandle;
        UIEventListener.Get(btn_Minus.gameObject).onUpHandler = OnMinusUpHandle;

        UIEventListener.Get(btn_Plus.gameObject).onDownHandler = OnPlusDownHandle;
        UIEventListener.Get(btn_Plus.gameObject).onUpHandler = OnPlusUpHandle;
    }

    protected override void RemoveListener()
    {
        UIEventListener.Get(btn_Minus.gameObject).onDownHandler = null;
        UIEventListener.Get(btn_Minus.gameObject).onUpHandler = null;

        UIEventListener.Get(btn_Plus.gameObject).onDownHandler = null;
        UIEventListener.Get(btn_Plus.gameObject).onUpHandler = null;

    }
    #endregion

    #region 按钮的及更改数值方法
    /// <summary>
    /// Steps down once right away, and starts the hold repeat only if the rate is still above the
    /// default afterward. Example: defaultRate 30 and setRate 31 steps to 30 with no repeat, and
    /// the refresh then disables minus.
    /// </summary>
    private void OnMinusDownHandle(UIEventData e)
    {
        // RefreshSearchInfo disables the button at the limit, and this guard keeps a disabled
        // button from acting.
        if (!btn_Minus.interactable) return;
        if (setRate > defaultRate)
        {
            setRate--;
            RefreshSearchInfo();
            if(setRate > defaultRate)
            {
                downX = -1;
                delayTime = 0.5f;
                runnerFun = OnBtnDown;
                pointDownRunner.Start();
            }
            UITools.PlayBtnClickSFX();
        }
    }

    /// <summary>
    /// Clearing runnerFun lets the runner stop itself on its next tick, and the sound stops at
    /// once.
    /// </summary>
    private void OnMinusUpHandle(UIEventData e)
    {
        runnerFun = null;
        sfx.Stop();
    }

    private void OnPlusDownHandle(UIEventData e)
    {
        if (!btn_Plus.interactable) return;
        if (setRate < 100)
        {
            setRate++;
            RefreshSearchInfo();
            if (setRate < 100)
            {
                downX = 1;
                delayTime = 0.5f;
                runnerFun = OnBtnDown;
                pointDownRunner.Start();
            }
            UITools.PlayBtnClickSFX();
        }
    }

    private void OnPlusUpHandle(UIEventData e)
    {
        runnerFun = null;
        sfx.Stop();
    }

    /// <summary>
    /// Counts down the initial hold delay. Once it runs out, the loop sound starts if sound effects
    /// are on and the runner switches to OnPurchaseCountChange. delayTime is already at or below
    /// zero then, so the first repeated step comes on the next tick.
    /// </summary>
    private void OnBtnDown()
    {
        delayTime -= Time.unscaledDeltaTime;
        if(delayTime <= 0)
        {
            if (musicMgr.IsPlaySoundEffect)
            {
                sfx.Play();
            }
            runnerFun = OnPurchaseCountChange;
        }
    }

    /// <summary>
    /// Steps one point each time the delay runs out and resets it to 0.05 s, about 20 steps per
    /// second independent of Time.timeScale. At 100 or at the default, it clears runnerFun and
    /// stops the sound instead.
    /// </summary>
    void OnPurchaseCountChange()
    {
        if(delayTime <= 0)
        {
            if (downX > 0)
            {
                if (setRate < 100)
                {
                    setRate++;
                    RefreshSearchInfo();
                }
                else
                {
                    runnerFun = null;
                    sfx.Stop();
                }
            }
            else
            {
                if (setRate > defaultRate)
                {
                    setRate--;
                    RefreshSearchInfo();
                }
                else
                {
                    runnerFun = null;
                    sfx.Stop();
                }
            }
            delayTime = 0.05f;
        }
        else
        {
            delayTime -= Time.unscaledDeltaTime;
        }
    }

    /// <summary>
    /// Runner callback, called every tick while running, and the time argument is not used.
    /// </summary>
    void OnPointDownRunnerHandle(float t)
    {
        if (runnerFun != null)
            runnerFun();
        else
            pointDownRunner.Stop();
    }

    #endregion

    /// <summary>
    /// 显示ui
    /// </summary>
    public void RenderPanel(ClerkData _mgrCDA, StoreOfficeAdvData _advDA)
    {
        // advDA is kept public so other code can read which region this panel is set up for.
        mgrCDA = _mgrCDA;
        advDA = _advDA;
        RegionVO rVO = BaseSingle<ConfigManager>.GetInstance().GetRegionVO(advDA.RegionId);
        txt_name.text = "<color=#ffcc00>" + rVO.name + "</color>";
        img_icon.sprite = Resources.Load<Sprite>("Image/Icon/region" + rVO.id);
        txt_1.text = configMgr.gameTextDic["23_56"] + advDA.GetFindVisitorList().Count;
        txt_2.text = configMgr.gameTextDic["23_57"] + advDA.GetUnFindVisitorList().Count;
        // The formula's rate is the floor the player cannot go below. img_rate shows it while
        // img_addrate shows the chosen rate on the same bar.
        defaultRate = ClerkFormulaUtility.Get发现潜在客户机率(mgrCDA, advDA);
        img_rate.fillAmount = (float)defaultRate / 100;
        // Starting at the default gives the base cost of 20 and leaves minus disabled.
        setRate = defaultRate;
        RefreshSearchInfo();
    }

    /// <summary>
    /// 刷新发现潜在客户的信息
    /// </summary>
    private void RefreshSearchInfo()
    {
        // Rates are percentages, so 40 becomes a fill of 0.4.
        img_addrate.fillAmount = (float)setRate / 100;
        talkUI.SetTalkString(setRate + "%", 24, 17);
        Vector2 pos = talkUI.transfrom.anchoredPosition;
        // The bubble's x goes linearly from -7 at 0% to 320 at 100%, so 50% puts it at 156.5.
        pos.x = Mathf.Lerp(-7, 320, img_addrate.fillAmount);
        talkUI.transfrom.anchoredPosition = pos;

        // This local hides the field of the same name, so the cost uses 0.1.
        float coefficient = 0.1f;
        float a = 1 + coefficient * defaultRate;
        float b = 1 + coefficient * setRate;
        // Each rate point r costs about 1 + 0.1r, summed as a trapezoid from the default to the
        // chosen rate, plus a base of 20. Example: default 30 and set 40 give a=4 and b=5, 10 *
        // 0.5 * 9 = 45, so the cost is 65.
        cost = 20 + Mathf.RoundToInt(((setRate - defaultRate) * 0.5f * (a + b)));
        txt_cost.text = "" + cost;
        // The cost is still shown when the player cannot afford it, only coloured red.
        if (BaseSingle<GameManager>.GetInstance().HasStoreCurrency(StoreCurrencyType.铜钱, cost))
            txt_cost.color = Color.white;
        else
            txt_cost.color = Color.red;


        if (setRate <= defaultRate)
        {
            btn_Minus.interactable = false;
        }
        else
        {
            btn_Minus.interactable = true;
        }

        // Plus is also disabled once the region has no unfound visitors left, even below 100.
        if(setRate >= 100 || advDA.GetUnFindVisitorList().Count <= 0)
        {
            btn_Plus.interactable = false;
        }
        else
        {
            btn_Plus.interactable =true;
        }

        // The payload is null, so listeners must read the new values through GetSearchRate and
        // GetSearchCost.
        onSearchRateChange.Dispatcher(null);
    }

    public int GetSearchRate()
    {
        return setRate;
    }

    public int GetSearchCost()
    {
        return cost;
    }

}
