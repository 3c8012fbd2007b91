/*
 * Runs the in-store screen: it builds and owns the store sub-panels, wires the bottom buttons and
 * option bar, and lets the player select shelves, case boxes and front cases to build, stock or
 * remove them. Game time flows through the gameFun delegate chain, which the GameRunner calls each
 * tick. The day cycle is a chain of phase methods that add and remove themselves: WaitToOpenStore,
 * StartNewDay, OpenStore with RunningTimeFun, WaitToCloseStore, then SaveGame, which adds
 * WaitToOpenStore again. Fair days detour from JoinFair through WaitToComeBackFair. The runner
 * only starts while popUIList is empty, so each pausing UI holds the clock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

///<summary>
///商店主ui(商店有关的都以并入里面)
///</summary>
public class StoreUI : BaseCustomUI
{
    public const string UIName = "StoreUI";

    #region 属性
    public RectTransform btnCon;//按钮
    private Button btn_goOut;//出门
    private Button btn_plan;//企划
    private Button btn_talent;//天赋
    private Button btn_more;//更多
    private Button btn_share;//分享

    /// <summary>
    /// Floor selector root; OpenStore hides it while a guide is active, CloseStore hides it, and
    /// OpenStore or GUIDE_COMPLETE shows it again.
    /// </summary>
    private GameObject floorObj;//楼层对象
    private Image img_themeFrame;//主题框
    private Text txt_floor;//楼层文本
    private Button btn_nextFloor;//下一层
    private Button btn_prevFloor;//上一层

    ///<summary>
    ///商店皮肤ui
    ///</summary>
    public StoreSkinUI skinUI;
    ///<summary>
    ///进货ui
    ///</summary>
    public StoreFloorUI floorUI;
    ///<summary>
    ///前台ui
    ///</summary>
    public StoreFrontUI frontUI;
    ///<summary>
    ///提示ui
    ///</summary>
    public StoreTipsUI tipsUI;
    ///<summary>
    ///外出ui
    ///</summary>
    public StoreTravelUI travelUI;
    ///<summary>
    ///商店实体信息ui
    ///</summary>
    public StoreEntityInfoUI etyInfoUI;
    ///<summary>
    ///动态店道具ui
    ///</summary>
    public StoreRunningSpUI runningSpUI;

    ///<summary>
    ///在UI开启时,按钮的天赋显示ui
    ///</summary>
    private StoreButtonTalentUI btnTalentUI;

    ///<summary>
    ///选项栏
    ///</summary>
    public RectTransform optionBar;

    /// <summary>
    /// Maps each option-bar label to its handler; the keys are the localized texts in btnText1 to
    /// btnText4, so the same strings must be used when switching those buttons on and off.
    /// </summary>
    private Dictionary<string, System.Action> opBarHandleDic;
    private CommonOptionBarUI opBarUI;

    private StoreActiveUICtrl activeCtrl;
    private StoreChangeFloorCtrl changeFloorCtrl;
    /// <summary>
    /// Tick source for gameFun through OnGameTimeRunnerHandle; starts and stops go through
    /// StartGameTimeRunning and StopGameTimeRunning so the tips, MainUI clock and panels change in
    /// step with it.
    /// </summary>
    private GameRunner gameTimeRunner;

    /// <summary>
    /// Chain of per-tick phase methods; each phase adds the next one and removes itself, and
    /// StopStore clears the whole chain at once.
    /// </summary>
    private System.Action gameFun;
    /// <summary>
    /// Real-time seconds accumulated by whichever phase method is active; each phase either
    /// subtracts its step, keeping the leftover fraction, or resets it to 0 when it hands over.
    /// </summary>
    private float gamePassTime;

    /// <summary>
    /// Currently selected store object, or null when nothing is selected; the option-bar buttons
    /// are recomputed from it in CheckSelectStoreObjectFunction.
    /// </summary>
    private BaseUI selectStoreObject;

    /// <summary>
    /// UIs that currently hold game time paused; a UI is listed at most once, and
    /// StartGameTimeRunning does nothing while the list is non-empty.
    /// </summary>
    public List<BaseUI> popUIList;

    private MyStoreManager myStoreMgr;
    private GameManager gameMgr;

    /// <summary>
    /// Localized option-bar labels for combo, off-shelves, remove case and set promotion, in that
    /// order, matching the handlers bound in RenderUIText.
    /// </summary>
    private string btnText1;
    private string btnText2;
    private string btnText3;
    private string btnText4;
    #endregion

    #region 方法
    public StoreUI(GameObject _assets) : base(_assets)
    {

    }

    ///<summary>
    ///初始化ui
    ///</summary>
    protected override void InitUI()
    {
        base.InitUI();

        btn_share = GetComponentByChild<Button>("btn_share");
        // No path in this screen makes the share button visible; it is hidden here and again on
        // back and on SHOW_SHARE_UI.
        btn_share.gameObject.SetActive(false);

        RectTransform frontCon = GetComponentByChild<RectTransform>("FrontCon");
        RectTransform trans = GetComponentByChild<RectTransform>("btnCon");
        btnCon = trans;
        btn_goOut = UIUtility.GetComponentByChild<Button>(trans, "btn_goOut");
        // Each of these three buttons gets an ani_new effect under its own ani_new child;
        // CheckGameFunctionState later toggles that child to show or hide the badge.
        Object.Instantiate(Resources.Load<GameObject>("UI/ani_new"), btn_goOut.transform.Find("ani_new"));
        btn_plan = UIUtility.GetComponentByChild<Button>(trans, "btn_plan");
        Object.Instantiate(Resources.Load<GameObject>("UI/ani_new"), btn_plan.transform.Find("ani_new"));
        btn_talent = UIUtility.GetComponentByChild<Button>(trans, "btn_talent");
        Object.Instantiate(Resources.Load<GameObject>("UI/ani_new"), btn_talent.transform.Find("ani_new"));
        btn_more = UIUtility.GetComponentByChild<Button>(trans, "btn_more");

        trans = UIUtility.GetComponentByChild<RectTransform>(frontCon, "floor");
        floorObj = trans.gameObject;
        img_themeFrame = UIUtility.GetComponentByChild<Image>(trans, "img_themeFrame");
        txt_floor = UIUtility.GetComponentByChild<Text>(img_themeFrame.transform, "txt_floor");
        trans = UIUtility.GetComponentByChild<RectTransform>(trans, "select");
        btn_nextFloor = UIUtility.GetComponentByChild<Button>(trans, "btn_next");
        btn_prevFloor = UIUtility.GetComponentByChild<Button>(trans, "btn_prev");

        // Sub-panels are built from child containers and start hidden, except tipsUI, which
        // StartGameTimeRunning and OpenStore show later.
        floorUI = new StoreFloorUI(transfrom.Find("FloorCon").gameObject);
        floorUI.HideUI();

        frontUI = new StoreFrontUI(frontCon.gameObject);
        frontUI.HideUI();

        skinUI = new StoreSkinUI(transfrom.Find("SkinCon").gameObject);
        skinUI.HideUI();
        tipsUI = new StoreTipsUI(transfrom.Find("TipsCon").gameObject);

        travelUI = new StoreTravelUI(transfrom.Find("TravelCon").gameObject);
        travelUI.HideUI();
        etyInfoUI = new StoreEntityInfoUI(transfrom.Find("StoreEtyInfCon").gameObject);
        etyInfoUI.HideUI();

        runningSpUI = new StoreRunningSpUI(transfrom.Find("RunningSpCon").gameObject);
        runningSpUI.HideUI();

        // The talent badge panel is built on the talent button's own GameObject.
        btnTalentUI = new StoreButtonTalentUI(btn_talent.gameObject);
        btnTalentUI.HideUI();

        optionBar = GetComponentByChild<RectTransform>("optionBar");
        opBarUI = CommonOptionBarUI.GetNewEntity();
        opBarUI.SetParent(optionBar);
        opBarUI.transfrom.anchoredPosition = Vector2.zero;
        opBarHandleDic = new Dictionary<string, System.Action>();
        // The option bar's back control is routed to OnBtnBackClickHandle, which ends the current
        // selection and lets time resume.
        opBarUI.SetBackHandle(OnBtnBackClickHandle);

        gameTimeRunner = new GameRunner(OnGameTimeRunnerHandle, 0f, 0f);

        popUIList = new List<BaseUI>();

        // CleanStoreData calls activeCtrl.InitState again to return panel visibility to this
        // starting state.
        activeCtrl = new StoreActiveUICtrl(this);
        activeCtrl.InitState();
        changeFloorCtrl = new StoreChangeFloorCtrl(this);

        gameMgr = GameManager.GetInstance();

        myStoreMgr = MyStoreManager.GetInstance();
        // Registers this instance with the store manager; ContinueStore reaches this screen's
        // transform back through that reference.
        myStoreMgr.storeUI = this;

        // Registered once here rather than in AddListener, so clearing game data still reaches
        // this screen while it is hidden and its other listeners are removed.
        eventMgr.AddListener("CLEAN_GAME_DATA", OnCleanGameDataHandle);
    }

    protected override void RenderUIText()
    {
        // Relies on frontUI, opBarHandleDic and opBarUI created in InitUI, so it must not run
        // before InitUI.
        base.RenderUIText();
        frontUI.noCashierTip.SetStrig(configMgr.gameTextDic["22_44"]);

        btnText1 = configMgr.gameTextDic["b_11"];
        btnText2 = configMgr.gameTextDic["b_12"];
        btnText3 = configMgr.gameTextDic["b_39"];
        btnText4 = configMgr.gameTextDic["b_33"];

        // Clearing first lets this run again without Dictionary.Add throwing on keys already
        // present; for the same reason the four label texts must all differ.
        opBarHandleDic.Clear();
        opBarHandleDic.Add(btnText1, OnBtnComboClickHandle);
        opBarHandleDic.Add(btnText2, OnBtnOffShelvesHandle);
        opBarHandleDic.Add(btnText3, OnBtnRemoveCaseHandle);
        opBarHandleDic.Add(btnText4, OnBtnSetPSRClickHadle);
        opBarUI.SetButtonHandle(opBarHandleDic);
        opBarUI.SetTip(configMgr.gameTextDic["22_36"]);
    }

    ///<summary>
    ///初始化商店数据
    ///</summary>
    public void InitStoreData()
    {
        // Sub-panels and entity values are set up before a floor is chosen, since SetFloor hands
        // floor data to frontUI and floorUI.
        frontUI.InitStoreData();
        floorUI.InitStoreData();

        myStoreMgr.InitAllStoreEntityValue();

        // Resets the shared phase timer, the selection and the pause list; the list must be empty
        // or the call to StartGameTimeRunning inside StartStore does nothing.
        gamePassTime = 0;
        selectStoreObject = null;
        popUIList.Clear();

        // Floor 0 is the starting floor; SetFloor returns without change if the floor list is
        // empty.
        SetFloor(0);
        StartStore();
    }

    ///<summary>
    ///清空商店数据
    ///</summary>
    public void CleanStoreData()
    {
        // Stops the runner and drops every phase from gameFun before the data is cleared, so no
        // tick runs against half-cleared state.
        StopStore();

        frontUI.CleanStoreData();
        floorUI.CleanStoreData();
        tipsUI.CleanStoreData();
        myStoreMgr.UnInitAllStoreEntityValue();

        activeCtrl.InitState();
    }

    ///<summary>
    ///游戏开始
    ///</summary>
    private void StartStore()
    {
        StartGameTimeRunning();
        CheckGameFunctionState();

        optionBar.gameObject.SetActive(false);

        // ActivityFun keeps frontUI updating on every tick until StopStore clears gameFun.
        gameFun += ActivityFun;
        btnTalentUI.StartStore();
        frontUI.StartStore();
        floorUI.StartStore();
        etyInfoUI.StartStore();
    }

    ///<summary>
    ///游戏结束
    ///</summary>
    private void StopStore()
    {
        StopGameTimeRunning();
        // Nulling the chain removes every phase at once, including any wait, running or fair phase
        // that was active.
        gameFun = null;
        btnTalentUI.StopStore();
        frontUI.StopStore();
        floorUI.StopStore();
        travelUI.StopStore();
        etyInfoUI.StopStore();
        // Time scale is set back to 1 so a changed global time scale does not outlive the store
        // session.
        Time.timeScale = 1;
    }

    ///<summary>
    ///继续商店
    ///</summary>
    public void ContinueStore()
    {
        // WaitToOpenStore ends by calling StartNewDay, which runs the new-day checks before
        // opening; day 0 opens without them.
        if (gameMgr.GetCurrDay() == 0)
        {//第一天直接打开商店
            OpenStore();
        }
        else
        {//其他天需要等待到开门点再打开商店
            gameFun += WaitToOpenStore;
        }
        // A pending guide is shown on the pop layer and pending help tips over this screen each
        // time the store continues.
        if (gameMgr.CurrGuideData != null)
        {
            UIManager.GetInstance().ShowUI("GuideUI", UITools.PopLayer);
        }
        //再次展示剧情新手
        if (NoviceManager.GetInstance().GetHelpTips().Count > 0)
        {
            UIManager.GetInstance().ShowUI("HelpTipsUI", MyStoreManager.GetInstance().storeUI.transfrom);
        }
    }

    ///<summary>
    ///开门(楼层按钮在打开界面时才显示)
    ///</summary>
    public void OpenStore()
    {
        if (gameMgr.CurrGuideData != null)
        {
            floorObj.SetActive(false);
        }
        else
        {
            floorObj.SetActive(true);
        }

        // RunningTimeFun advances the clock until closing time and then swaps itself for
        // WaitToCloseStore; tipsUI.Update is removed again in CloseStore.
        gameFun += RunningTimeFun;
        gameFun += tipsUI.Update;

        tipsUI.ShowUI();
        frontUI.OpenStore();
        btnTalentUI.OpenStore();
        travelUI.OpenStore();
        floorUI.OpenStore();

        AddListener();

        // On day 1 the news item is sent as a buffered function; the continuation passed in as fun
        // is only called once the news completes, and the listener removes all listeners first so
        // it fires once.
        if (gameMgr.GetCurrDay() == 1)
        {
            NewsVO vo = configMgr.GetNewsVO(9998);
            new GameFunctionBufferEventData()
            {
                buffFun = fun => {
                    NewsUI.ShowNewsUI(vo);
                    NewsUI.OnComplete.AddListener(eda => {
                        NewsUI.OnComplete.RemoveAllListener();
                        fun.Invoke();
                    });
                },
                buffName = "StoreUI line:180"
            }.Send();
        }
        else if (gameMgr.GetCurrDay() == 2)
        {//将展示开店顾客对话写到第二天
            NoviceManager.GetInstance().ShowNoviceConv(7);
        }

        // Store and visitor new-day refreshes run on every opening, after the sub-panels have
        // opened.
        myStoreMgr.RefreshStoreInfoInNewDay();
        VisitorManager.GetInstance().RefreshVisitorStateInNewDay();

        SceneManager.GetInstance().PlayStoreBGM();
    }

    ///<summary>
    ///关闭商店
    ///</summary>
    public void CloseStore()
    {
        // Mirror of OpenStore; RunningTimeFun is not removed here, and on the normal path it has
        // already swapped itself for WaitToCloseStore.
        frontUI.CloseStore();
        btnTalentUI.CloseStore();
        travelUI.CloseStore();
        floorUI.CloseStore();
        etyInfoUI.CloseStore();

        RemoveListener();

        floorObj.SetActive(false);

        gameFun -= tipsUI.Update;
        tipsUI.HideUI();

        MusicManager.GetInstance().PlayBacksound("bgm_13_dailyTheme", false);
    }

    public override void ShowUI()
    {
        // Restores sub-panels, then restarts time only if no pause source remains, re-adds
        // listeners, and refreshes button locks and the floor label, which may have changed while
        // the screen was hidden.
        base.ShowUI();
        frontUI.ShowUI();
        floorUI.ShowUI();
        skinUI.ShowUI();
        btnTalentUI.ShowUI();

        StartGameTimeRunning();
        AddListener();
        CheckGameFunctionState();
        RefreshFloorBtnSkin();
    }

    public override void HideUI()
    {
        // Stops the clock and removes listeners, so no clicks or PLAY_GAME events reach this
        // screen while hidden; CLEAN_GAME_DATA stays registered.
        base.HideUI();
        frontUI.HideUI();
        floorUI.HideUI();
        skinUI.HideUI();
        btnTalentUI.HideUI();
        etyInfoUI.HideUI();

        StopGameTimeRunning();
        activeCtrl.SetMainUIPanelShowActive(false, 2);

        RemoveListener();
    }

    ///<summary>
    ///运行游戏时间
    ///</summary>
    public void StartGameTimeRunning()
    {
        // Starts only when no UI holds a pause and the runner is idle, so a repeated call does
        // nothing extra. E.g. with a popup and this screen both in popUIList, closing the popup
        // leaves one entry and time stays stopped until back is pressed.
        if (popUIList.Count <= 0 && !gameTimeRunner.IsRunning)
        {
            gameTimeRunner.Start();

            tipsUI.ShowUI();
            MainUI.SetTimeRunning(true);
            // The main panel and the button bar are hidden while time runs and shown again when it
            // stops.
            activeCtrl.SetMainUIPanelShowActive(false, 2);
            activeCtrl.SetBtnConShowActive(false, 2);

            frontUI.ShowEntity();
        }
    }

    ///<summary>
    ///暂停游戏时间
    ///</summary>
    public void StopGameTimeRunning()
    {
        // Only acts while running, so the UI changes are not repeated on a second stop.
        if (gameTimeRunner.IsRunning)
        {
            gameTimeRunner.Stop();

            tipsUI.HideUI();
            MainUI.SetTimeRunning(false);
            etyInfoUI.HideUI();
            activeCtrl.SetMainUIPanelShowActive(true, 2);
            activeCtrl.SetBtnConShowActive(true, 2);

            frontUI.HideEntity();
        }
    }

    protected override void AddListener()
    {
        // The same handlers are removed first, so a second call from ShowUI, OpenStore or the fair
        // return re-registers them instead of stacking extra copies.
        RemoveListener();

        btn_goOut.onClick.AddListener(OnBtnGoOutClickHandle);
        btn_plan.onClick.AddListener(OnBtnPlanClickHandle);
        btn_talent.onClick.AddListener(OnBtnTalentClickHandle);
        btn_more.onClick.AddListener(OnBtnMoreClickHandle);
        btn_nextFloor.onClick.AddListener(OnBtnNextFloorClickHandle);
        btn_prevFloor.onClick.AddListener(OnBtnPrevFloorClickHandle);

        btn_share.onClick.AddListener(OnBtnShareClickHandle);

        eventMgr.AddListener("STORE_OBJECT_CLICK", OnStoreObjectClickHandle);
        eventMgr.AddListener("PLAY_GAME", OnPlayGameHandle);
        eventMgr.AddListener("PAUSE_GAME", OnPauseGameHandle);
        eventMgr.AddListener("FLOOR_BUILDING_COMPLETE", OnAddNewFloorHandle);
        eventMgr.AddListener("GUIDE_COMPLETE", OnGuideCompleteHandle);
        eventMgr.AddListener("REFRESH_GAME_FUNCTION", OnRefreshGameFunctionHandle);
        eventMgr.AddListener("STORE_FLOOR_THEME_CHANGE", OnFloorThemeChangeHandle);
        eventMgr.AddListener("SHOW_SHARE_UI", OnShowShareUIHandle);
        eventMgr.AddListener("HIDE_SHARE_UI", OnHideShareUIHandle);

        changeFloorCtrl.AddListener();
    }

    protected override void RemoveListener()
    {
        btn_goOut.onClick.RemoveListener(OnBtnGoOutClickHandle);
        btn_plan.onClick.RemoveListener(OnBtnPlanClickHandle);
        btn_talent.onClick.RemoveListener(OnBtnTalentClickHandle);
        btn_more.onClick.RemoveListener(OnBtnMoreClickHandle);
        btn_nextFloor.onClick.RemoveListener(OnBtnNextFloorClickHandle);
        btn_prevFloor.onClick.RemoveListener(OnBtnPrevFloorClickHandle);

        btn_share.onClick.RemoveListener(OnBtnShareClickHandle);

        eventMgr.RemoveListener("STORE_OBJECT_CLICK", OnStoreObjectClickHandle);
        eventMgr.RemoveListener("PLAY_GAME", OnPlayGameHandle);
        eventMgr.RemoveListener("PAUSE_GAME", OnPauseGameHandle);
        eventMgr.RemoveListener("FLOOR_BUILDING_COMPLETE", OnAddNewFloorHandle);
        eventMgr.RemoveListener("GUIDE_COMPLETE", OnGuideCompleteHandle);
        eventMgr.RemoveListener("REFRESH_GAME_FUNCTION", OnRefreshGameFunctionHandle);
        eventMgr.RemoveListener("STORE_FLOOR_THEME_CHANGE", OnFloorThemeChangeHandle);
        eventMgr.RemoveListener("SHOW_SHARE_UI", OnShowShareUIHandle);
        eventMgr.RemoveListener("HIDE_SHARE_UI", OnHideShareUIHandle);

        changeFloorCtrl.RemoveListener();
    }

    #region 事件
    private void OnShowShareUIHandle(EventData e)
    {//分享ui打开时,对各个地方有影响
        // Sharing hides the selection controls and floor arrows; the selection is dropped without
        // going through OnBtnBackClickHandle, so popUIList and the clock are left as they were.
        btn_share.gameObject.SetActive(false);
        optionBar.gameObject.SetActive(false);
        eventMgr.Send("STORE_OBJECT_HIDE_ACTIVE");
        selectStoreObject = null;
        // The parent of btn_nextFloor is the select container, so this hides both floor arrows.
        this.btn_nextFloor.transform.parent.gameObject.SetActive(false);
    }

    private void OnHideShareUIHandle(EventData e)
    {//分享ui隐藏时,对增加的影响按钮显示
        // Only the option bar and arrows come back; btn_share stays hidden.
        optionBar.gameObject.SetActive(true);
        eventMgr.Send("STORE_OBJECT_SHOW_ACTIVE");
        this.btn_nextFloor.transform.parent.gameObject.SetActive(true);
    }

    private void OnBtnShareClickHandle()
    {
        UIManager.GetInstance().ShowUI("ShareUI");
    }

    private void OnCleanGameDataHandle(EventData e)
    {
        CleanStoreData();
    }

    private void OnFloorThemeChangeHandle(EventData e)
    {//主题变换了
        RefreshFloorBtnSkin();
    }

    private void OnRefreshGameFunctionHandle(EventData e)
    {
        CheckGameFunctionState();
    }

    ///<summary>
    ///检查游戏功能状态
    ///</summary>
    private void CheckGameFunctionState()
    {
        // Each of the three gated features follows one pattern: unlocked means interactable, lock
        // icon hidden, label shown and the new badge set by the feature's _new pref; locked means
        // disabled, lock shown and badge hidden whatever the pref says.
        if (gameMgr.HasGameFunction(GameFunctionType.楼层))
        {
            if (gameMgr.HasGamePrefs(GameFunctionType.楼层 + "_new"))
            {
                this.btn_plan.transform.Find("ani_new").gameObject.SetActive(true);
            }
            else
            {
                this.btn_plan.transform.Find("ani_new").gameObject.SetActive(false);
            }

            btn_plan.interactable = true;
            this.btn_plan.transform.Find("img_lock").gameObject.SetActive(false);
            this.btn_plan.transform.Find("Text").gameObject.SetActive(true);
        }
        else
        {
            btn_plan.interactable = false;
            this.btn_plan.transform.Find("ani_new").gameObject.SetActive(false);
            this.btn_plan.transform.Find("img_lock").gameObject.SetActive(true);
            this.btn_plan.transform.Find("Text").gameObject.SetActive(false);
        }

        if (gameMgr.HasGameFunction(GameFunctionType.办公室))
        {
            if (gameMgr.HasGamePrefs(GameFunctionType.办公室 + "_new"))
            {
                this.btn_talent.transform.Find("ani_new").gameObject.SetActive(true);
            }
            else
            {
                this.btn_talent.transform.Find("ani_new").gameObject.SetActive(false);
            }

            // The _newEff pref is consumed here, so the unlock effect plays once; the spawned
            // effect is centred on the talent button and destroyed after 1 second.
            if (gameMgr.HasGamePrefs(GameFunctionType.办公室 + "_newEff"))
            {
                gameMgr.RemoveGamePrefs(GameFunctionType.办公室 + "_newEff");
                GameObject go = Object.Instantiate(Resources.Load<GameObject>("UI/ani_unlock"));
                go.transform.SetParent(this.btn_talent.transform);
                (go.transform as RectTransform).anchoredPosition = Vector2.zero;
                Object.Destroy(go, 1);
            }

            btn_talent.interactable = true;
            this.btn_talent.transform.Find("img_lock").gameObject.SetActive(false);
            this.btn_talent.transform.Find("Text").gameObject.SetActive(true);
        }
        else
        {
            btn_talent.interactable = false;
            this.btn_talent.transform.Find("ani_new").gameObject.SetActive(false);
            this.btn_talent.transform.Find("img_lock").gameObject.SetActive(true);
            this.btn_talent.transform.Find("Text").gameObject.SetActive(false);
        }

        if (gameMgr.HasGameFunction(GameFunctionType.外出))
        {
            if (gameMgr.HasGamePrefs(GameFunctionType.外出 + "_new"))
            {
                this.btn_goOut.transform.Find("ani_new").gameObject.SetActive(true);
            }
            else
            {
                this.btn_goOut.transform.Find("ani_new").gameObject.SetActive(false);
            }

            btn_goOut.interactable = true;
            this.btn_goOut.transform.Find("img_lock").gameObject.SetActive(false);
            this.btn_goOut.transform.Find("Text").gameObject.SetActive(true);
        }
        else
        {
            btn_goOut.interactable = false;
            this.btn_goOut.transform.Find("ani_new").gameObject.SetActive(false);
            this.btn_goOut.transform.Find("img_lock").gameObject.SetActive(true);
            this.btn_goOut.transform.Find("Text").gameObject.SetActive(false);
        }
    }

    private void OnGuideCompleteHandle(EventData e)
    {
        // The floor selector that OpenStore hid during the guide becomes visible, with the arrows
        // matching the current floor.
        floorObj.SetActive(true);
        RefreshFloorBtnState();
    }

    private void OnBtnMoreClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // This screen's GameObject is deactivated while StoreInfoUI is open and reactivated from
        // its OnHide.
        gameObject.SetActive(false);
        UIManager.GetInstance().ShowUI("StoreInfoUI");
        StoreInfoUI.OnHide.AddListener(e2 => {
            gameObject.SetActive(true);
        });

        BlackUI.SetDefaultColor(Color.black);
        // Fades the black cover out over 0.25 seconds; the completion listener removes all
        // listeners and then hides BlackUI.
        BlackUI.FadeOut(0.25f);
        BlackUI.OnFadeComplete.AddListener(eda3 => {
            BlackUI.OnFadeComplete.RemoveAllListener();
            UIManager.GetInstance().HideUI("BlackUI");
        });
    }

    ///<summary>
    ///设置楼层
    ///</summary>
    ///<param name="floorIndex">楼层下标</param>
    public void SetFloor(int floorIndex)
    {
        List<StoreFloorEntityData> floorList = gameMgr.GetStoreFloorEtyList();
        // Out-of-range indexes return before anything changes, so the arrow handlers can pass
        // CurrFloorIndex plus or minus 1 without checks. E.g. with 3 floors, index 3 or -1 is
        // ignored.
        if (floorIndex < 0 || floorIndex >= floorList.Count)
        {
            return;
        }
        // The index is stored first because RefreshFloorBtnSkin and RefreshFloorBtnState read it
        // back from the manager.
        myStoreMgr.CurrFloorIndex = floorIndex;

        StoreFloorEntityData floorEtyDA = floorList[floorIndex];
        RefreshFloorBtnSkin();
        RefreshFloorBtnState();
        frontUI.ChangeFloor(floorEtyDA);
        floorUI.ChangeFloor(floorEtyDA);

        // A selection made on the old floor is deselected and dropped, and the option-bar buttons
        // are then recomputed for no selection.
        if (this.selectStoreObject != null)
        {
            if (this.selectStoreObject is StoreCaseItemUI)
            {
                (this.selectStoreObject as StoreCaseItemUI).SetStoreObjectSelect(false);
            }
            else if (this.selectStoreObject is StoreCaseBoxItemUI)
            {
                (this.selectStoreObject as StoreCaseBoxItemUI).SetStoreObjectSelect(false);
            }
            else if (this.selectStoreObject is StoreFrontCaseItemUI)
            {
                (this.selectStoreObject as StoreFrontCaseItemUI).SetStoreObjectSelect(false);
            }
            this.selectStoreObject = null;
        }
        CheckSelectStoreObjectFunction();
    }

    ///<summary>
    ///刷新楼层按钮皮肤
    ///</summary>
    private void RefreshFloorBtnSkin()
    {
        // Reads CurrFloorIndex from the manager; it must be a valid index into the floor list.
        StoreFloorEntityData floorEtyDA = gameMgr.GetStoreFloorEtyList()[myStoreMgr.CurrFloorIndex];
        if (floorEtyDA.HasTheme())
        {
            // A theme with id 999 shows no floor text but still loads its frame sprite.
            if (floorEtyDA.themeVO.id == 999)
            {
                txt_floor.text = "";
            }
            else
            {
                txt_floor.text = "<color=#ffcc00>" + floorEtyDA.themeVO.name + "</color>";
            }

            img_themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/" + floorEtyDA.themeVO.assets);
        }
        else
        {
            // Unthemed floors show text 22_37 with [index] replaced by the 1-based floor number,
            // e.g. CurrFloorIndex 0 gives 1, and use frame sprite 0.
            txt_floor.text = configMgr.gameTextDic["22_37"].Replace("[index]", (myStoreMgr.CurrFloorIndex + 1).ToString());
            img_themeFrame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/0");
        }
    }

    ///<summary>
    ///刷新楼层按钮状态
    ///</summary>
    private void RefreshFloorBtnState()
    {
        // Arrows hide at the ends: with 3 floors, index 0 hides prev and index 2 hides next; with
        // a single floor both are hidden.
        if (myStoreMgr.CurrFloorIndex <= 0)
        {
            btn_prevFloor.gameObject.SetActive(false);
        }
        else
        {
            btn_prevFloor.gameObject.SetActive(true);
        }

        if (myStoreMgr.CurrFloorIndex >= gameMgr.GetStoreFloorEtyList().Count - 1)
        {
            btn_nextFloor.gameObject.SetActive(false);
        }
        else
        {
            btn_nextFloor.gameObject.SetActive(true);
        }
    }

    private void OnAddNewFloorHandle(EventData e)
    {
        // A finished floor may add a new last floor, so only the arrow visibility needs
        // refreshing.
        RefreshFloorBtnState();
    }

    public void OnBtnNextFloorClickHandle()
    {
        UITools.PlayBtnClickSFX();

        // When ShowNoviceConvSP(13) returns true, Init剧情新手第二层信息 and CheckGetNewGuideFloorTheme run
        // before the floor changes.
        if (NoviceManager.GetInstance().ShowNoviceConvSP(13))
        {
            myStoreMgr.Init剧情新手第二层信息();
            OfficeManager.GetInstance().CheckGetNewGuideFloorTheme();
        }

        // SetFloor ignores an index past the last floor, so a click while on the top floor changes
        // nothing.
        SetFloor(myStoreMgr.CurrFloorIndex + 1);
    }

    public void OnBtnPrevFloorClickHandle()
    {
        UITools.PlayBtnClickSFX();
        SetFloor(myStoreMgr.CurrFloorIndex - 1);
    }

    private void OnPlayGameHandle(EventData e)
    {
        BaseUI ui = e.GetParameter<BaseUI>("ui");
        // The UI sent with PLAY_GAME is removed from the pause list; time resumes only if it was
        // the last entry.
        popUIList.Remove(ui);
        StartGameTimeRunning();
    }

    private void OnPauseGameHandle(EventData e)
    {
        BaseUI ui = e.GetParameter<BaseUI>("ui");
        // Contains guards against double entries, since one List.Remove call takes out only one
        // copy and would leave time paused.
        if (!popUIList.Contains(ui))
        {
            popUIList.Add(ui);
        }
        StopGameTimeRunning();
    }

    private void OnStoreObjectClickHandle(EventData e)
    {
        NoviceManager.GetInstance().ShowNoviceConv(4);

        BaseUI ui = e.GetParameter<BaseUI>("UI");
        // A click on the object already selected opens its action: an empty slot goes straight to
        // the build or stock list, and a filled one opens its info panel with reset, remove and
        // promotion callbacks.
        if (selectStoreObject == ui)
        {//点击选中对象
            if (selectStoreObject is StoreCaseItemUI)
            {
                StoreCaseItemUI item = selectStoreObject as StoreCaseItemUI;
                // Inactive shelves ignore the second click, and shelves still building open
                // nothing.
                if (item.IsActivice)
                {
                    if (!item.sicEtyDA.HasCase())
                    {
                        ChangeStoreCase(item);
                    }
                    else
                    {
                        if (!item.sicEtyDA.IsBuilding)
                        {
                            StoreCaseInfoUI.ShowStoreCaseInfoUI(item.sicEtyDA, true);
                            StoreCaseInfoUI.OnCaseReset.AddListener(e2 => {
                                UIManager.GetInstance().HideUI("StoreCaseInfoUI");
                                ChangeStoreCase(item);
                            });
                            StoreCaseInfoUI.OnCaseRemove.AddListener(e2 => {
                                UIManager.GetInstance().HideUI("StoreCaseInfoUI");
                                // HasCase is checked again because the case may have been removed
                                // since the panel opened; removal takes the case off shelves,
                                // clears the slot, drops it from buildingCaseList and clears the
                                // selection.
                                if (item.sicEtyDA.HasCase())
                                {
                                    item.sicEtyDA.sciDA.OffShelves(item.sicEtyDA);
                                    item.sicEtyDA.UnSetCase();
                                    item.RefreshStoreObjectSelect();
                                    if (myStoreMgr.buildingCaseList.Contains(item))
                                    {
                                        myStoreMgr.buildingCaseList.Remove(item);
                                    }
                                    selectStoreObject = null;
                                    CheckSelectStoreObjectFunction();
                                    MusicManager.GetInstance().PlayOneShotSoundEffect("sfx_break");
                                }
                            });
                            StoreCaseInfoUI.OnSetPSR.AddListener(e2 => {
                                UIManager.GetInstance().HideUI("StoreCaseInfoUI");
                                OnBtnSetPSRClickHadle();
                            });

                            // The option bar is hidden while the info panel is up and restored
                            // from its OnHide.
                            optionBar.gameObject.SetActive(false);
                            StoreCaseInfoUI.OnHide.AddListener(e2 => {
                                optionBar.gameObject.SetActive(true);
                            });
                        }
                    }
                }
            }
            else if (selectStoreObject is StoreCaseBoxItemUI)
            {
                StoreCaseBoxItemUI item = selectStoreObject as StoreCaseBoxItemUI;
                if (!item.scbEtyDA.HasProps())
                {
                    ChangeProps(item);
                }
                else
                {
                    // A case box whose props are still IsInBox opens nothing on the second click.
                    if (!item.scbEtyDA.IsInBox)
                    {
                        StorePropsInfoUI.ShowPropsInfoUI(item.scbEtyDA.spiDA, true);
                        StorePropsInfoUI.OnCaseReset.AddListener(e3 => {
                            UIManager.GetInstance().HideUI("StorePropsInfoUI");
                            ChangeProps(item);
                        });
                        StorePropsInfoUI.OnRemoveProps.AddListener(e3 => {
                            UIManager.GetInstance().HideUI("StorePropsInfoUI");
                            if (item.scbEtyDA.HasProps())
                            {
                                item.scbEtyDA.spiDA.OffShelves();
                                item.scbEtyDA.UnSetProps();
                                item.RefreshStoreObjectSelect();
                                myStoreMgr.emptyCaseBoxList.Remove(item);
                                // Combo effects are recomputed for the box's floor and case
                                // position after the props leave.
                                myStoreMgr.RefreshPropsToPropsComboEffect(item.scbEtyDA.floorIndex, item.scbEtyDA.caseIndex);
                                selectStoreObject = null;
                                CheckSelectStoreObjectFunction();
                            }
                        });

                        optionBar.gameObject.SetActive(false);
                        StorePropsInfoUI.OnHide.AddListener(e2 => {
                            optionBar.gameObject.SetActive(true);
                        });
                    }
                }
            }
            else if (selectStoreObject is StoreFrontCaseItemUI)
            {
                StoreFrontCaseItemUI item = selectStoreObject as StoreFrontCaseItemUI;
                if (!item.sfcEtyDA.HasCase())
                {
                    ChangeFrontStoreCase(item);
                }
                else
                {
                    if (!item.sfcEtyDA.IsBuilding)
                    {
                        StoreCaseInfoUI.ShowStoreCaseInfoUI(item.sfcEtyDA);
                        StoreCaseInfoUI.OnCaseReset.AddListener(e2 => {
                            UIManager.GetInstance().HideUI("StoreCaseInfoUI");
                            ChangeFrontStoreCase(item);
                        });
                        StoreCaseInfoUI.OnCaseRemove.AddListener(e2 => {
                            UIManager.GetInstance().HideUI("StoreCaseInfoUI");
                            if (item.sfcEtyDA.HasCase())
                            {
                                // Front cases are only removed when CheckCanRemoveFrontCase allows
                                // it; otherwise the panel closes and nothing changes.
                                if (myStoreMgr.CheckCanRemoveFrontCase(item.sfcEtyDA))
                                {
                                    item.sfcEtyDA.sciDA.OffShelves(item.sfcEtyDA);
                                    item.sfcEtyDA.UnSetCase();
                                    item.RefreshStoreObjectSelect();
                                    if (myStoreMgr.buildingFrontCaseList.Contains(item))
                                    {
                                        myStoreMgr.buildingFrontCaseList.Remove(item);
                                    }
                                    selectStoreObject = null;
                                    CheckSelectStoreObjectFunction();
                                    MusicManager.GetInstance().PlayOneShotSoundEffect("sfx_break");
                                }
                            }
                        });
                    }
                }
            }
        }
        else
        {//选择新的对象
            // First selection from nothing shows the option bar, panels and runningSpUI, adds this
            // screen to popUIList so time stays stopped, and sends STORE_OBJECT_SHOW_ACTIVE;
            // switching from another object only deselects the old one.
            if (this.selectStoreObject == null)
            {
                activeCtrl.SetOptionBarShowActive(true, 1);
                activeCtrl.SetMainUIPanelShowActive(true, 1);
                activeCtrl.SetBtnConShowActive(true, 1);
                runningSpUI.ShowUI();
                if (!popUIList.Contains(this))
                {
                    popUIList.Add(this);
                }
                StopGameTimeRunning();

                eventMgr.Send("STORE_OBJECT_SHOW_ACTIVE");
            }
            else
            {
                if (this.selectStoreObject is StoreCaseItemUI)
                {
                    (this.selectStoreObject as StoreCaseItemUI).SetStoreObjectSelect(false);
                }
                else if (this.selectStoreObject is StoreCaseBoxItemUI)
                {
                    (this.selectStoreObject as StoreCaseBoxItemUI).SetStoreObjectSelect(false);
                }
                else if (this.selectStoreObject is StoreFrontCaseItemUI)
                {
                    (this.selectStoreObject as StoreFrontCaseItemUI).SetStoreObjectSelect(false);
                }
            }
            // The new object becomes the selection even if it is an inactive shelf; it is just not
            // highlighted, and CheckSelectStoreObjectFunction decides which buttons show.
            this.selectStoreObject = ui;

            if (selectStoreObject is StoreCaseItemUI)
            {
                StoreCaseItemUI item = selectStoreObject as StoreCaseItemUI;
                if (item.IsActivice)
                {
                    item.SetStoreObjectSelect(true);
                }
            }
            else if (selectStoreObject is StoreCaseBoxItemUI)
            {
                StoreCaseBoxItemUI item = selectStoreObject as StoreCaseBoxItemUI;
                item.SetStoreObjectSelect(true);
            }
            else if (selectStoreObject is StoreFrontCaseItemUI)
            {
                StoreFrontCaseItemUI item = selectStoreObject as StoreFrontCaseItemUI;
                item.SetStoreObjectSelect(true);
            }
        }
        CheckSelectStoreObjectFunction();
    }

    ///<summary>
    ///检查选择的商店对象功能
    ///</summary>
    private void CheckSelectStoreObjectFunction()
    {
        // All four buttons start off and at most one branch turns some back on, so no selection or
        // an empty slot leaves all four off.
        opBarUI.SetButtonActive(btnText1, false);
        opBarUI.SetButtonActive(btnText2, false);
        opBarUI.SetButtonActive(btnText3, false);
        opBarUI.SetButtonActive(btnText4, false);

        if (this.selectStoreObject != null)
        {
            if (this.selectStoreObject is StoreCaseBoxItemUI)
            {
                StoreCaseBoxItemUI item = this.selectStoreObject as StoreCaseBoxItemUI;
                if (item.scbEtyDA.HasProps())
                {
                    // A case box with props enables combo and off-shelves.
                    opBarUI.SetButtonActive(btnText1, true);
                    opBarUI.SetButtonActive(btnText2, true);
                    return;
                }
            }
            else if (this.selectStoreObject is StoreCaseItemUI)
            {
                StoreCaseItemUI item = this.selectStoreObject as StoreCaseItemUI;
                if (item.sicEtyDA.HasCase())
                {
                    // A shelf with a case always enables remove, plus set promotion only if it
                    // IsActivity; non-shelf cases get only remove. E.g. an activity shelf enables
                    // btnText3 and btnText4.
                    if (item.sicEtyDA.IsShelf)
                    {
                        if (item.sicEtyDA.IsActivity)
                        {
                            opBarUI.SetButtonActive(btnText4, true);
                        }
                        opBarUI.SetButtonActive(btnText3, true);
                        return;
                    }

                    opBarUI.SetButtonActive(btnText3, true);
                    return;
                }
            }
            else if (this.selectStoreObject is StoreFrontCaseItemUI)
            {
                StoreFrontCaseItemUI item = this.selectStoreObject as StoreFrontCaseItemUI;
                if (item.sfcEtyDA.HasCase())
                {
                    // A front case enables remove only when the manager allows removing it.
                    if (myStoreMgr.CheckCanRemoveFrontCase(item.sfcEtyDA))
                    {
                        opBarUI.SetButtonActive(btnText3, true);
                    }
                    return;
                }
            }
        }
    }

    ///<summary>
    ///改变道具
    ///</summary>
    ///<param name="ui">箱子项ui</param>
    private void ChangeProps(StoreCaseBoxItemUI ui)
    {//设置道具
        // Story and free mode use different list UIs but the same selection steps.
        if (gameMgr.GameMode == GameModeType.StoryMode)
        {
            StoreCaseSetPropsListUI.ShowStoreCaseSetProps(ui.scbEtyDA);
            StoreCaseSetPropsListUI.Instance.OnSelect.AddListener(e => {
                NoviceManager.GetInstance().ShowNoviceConv(12);

                int propsID = (StoreCaseSetPropsListUI.Instance.GetSelectItem() as StorePropsListItemUI).pVO.id;
                StorePropsInfoData spiDA = gameMgr.GetStorePropsInfoData(propsID);
                // Props already on sale elsewhere are moved: the other box is emptied and its
                // combo refreshed. Picking the box they already sit in returns early, leaving the
                // list open and nothing changed.
                if (spiDA.IsOnSell)
                {
                    StoreCaseBoxEntityData otherBoxEtyDA = myStoreMgr.GetStoreCaseBoxEtyData(spiDA.caseBoxPos);
                    if (otherBoxEtyDA == ui.scbEtyDA)
                    {
                        return;
                    }

                    otherBoxEtyDA.UnSetProps();
                    myStoreMgr.emptyCaseBoxList.Remove(otherBoxEtyDA.itemUI);
                    //一样下标的不处理combo效果,展示侧也相同
                    if (otherBoxEtyDA.floorIndex != ui.scbEtyDA.floorIndex || otherBoxEtyDA.caseIndex != ui.scbEtyDA.caseIndex)
                    {
                        myStoreMgr.RefreshPropsToPropsComboEffect(otherBoxEtyDA.floorIndex, otherBoxEtyDA.caseIndex);
                    }
                }
                // The box's current props, if any, are taken off shelves before the new ones go
                // on.
                if (ui.scbEtyDA.HasProps())
                {
                    ui.scbEtyDA.spiDA.OffShelves();
                    ui.scbEtyDA.UnSetProps();
                }

                spiDA.OnShelves(ui.scbEtyDA);
                ui.scbEtyDA.SetProps(spiDA);

                // emptyCaseBoxList gets this item once, whatever the box held before.
                if (!myStoreMgr.emptyCaseBoxList.Contains(ui))
                {
                    myStoreMgr.emptyCaseBoxList.Add(ui);
                }
                eventMgr.Send("STORE_CASE_PROPS_CHANGE");

                // Combo effects are recalculated for this position after the swap; the list then
                // closes and OnBtnBackClickHandle ends the selection, which also restarts time.
                myStoreMgr.RefreshPropsToPropsComboEffect(ui.scbEtyDA.floorIndex, ui.scbEtyDA.caseIndex);
                StoreCaseSetPropsListUI.Instance.HideList();
                OnBtnBackClickHandle();
            });

            optionBar.gameObject.SetActive(false);
            StoreCaseSetPropsListUI.Instance.OnHide.AddListener(e2 => {
                optionBar.gameObject.SetActive(true);
            });
        }
        else if (gameMgr.GameMode == GameModeType.FreeMode)
        {
            // Same steps as the story branch above, using the free-mode list UI.
            StoreCaseSetFreeModePropsListUI.ShowStoreCaseSetProps(ui.scbEtyDA);
            StoreCaseSetFreeModePropsListUI.Instance.OnSelect.AddListener(e => {
                NoviceManager.GetInstance().ShowNoviceConv(12);

                int propsID = (StoreCaseSetFreeModePropsListUI.Instance.GetSelectItem() as StorePropsListItemUI).pVO.id;
                StorePropsInfoData spiDA = gameMgr.GetStorePropsInfoData(propsID);
                if (spiDA.IsOnSell)
                {
                    StoreCaseBoxEntityData otherBoxEtyDA = myStoreMgr.GetStoreCaseBoxEtyData(spiDA.caseBoxPos);
                    if (otherBoxEtyDA == ui.scbEtyDA)
                    {
                        return;
                    }

                    otherBoxEtyDA.UnSetProps();
                    myStoreMgr.emptyCaseBoxList.Remove(otherBoxEtyDA.itemUI);
                    //一样下标的不处理combo效果,展示侧也相同
                    if (otherBoxEtyDA.floorIndex != ui.scbEtyDA.floorIndex || otherBoxEtyDA.caseIndex != ui.scbEtyDA.caseIndex)
                    {
                        myStoreMgr.RefreshPropsToPropsComboEffect(otherBoxEtyDA.floorIndex, otherBoxEtyDA.caseIndex);
                    }
                }
                if (ui.scbEtyDA.HasProps())
                {
                    ui.scbEtyDA.spiDA.OffShelves();
                    ui.scbEtyDA.UnSetProps();
                }

                spiDA.OnShelves(ui.scbEtyDA);
                ui.scbEtyDA.SetProps(spiDA);

                if (!myStoreMgr.emptyCaseBoxList.Contains(ui))
                {
                    myStoreMgr.emptyCaseBoxList.Add(ui);
                }
                eventMgr.Send("STORE_CASE_PROPS_CHANGE");

                myStoreMgr.RefreshPropsToPropsComboEffect(ui.scbEtyDA.floorIndex, ui.scbEtyDA.caseIndex);
                StoreCaseSetFreeModePropsListUI.Instance.HideList();
                OnBtnBackClickHandle();
            });

            optionBar.gameObject.SetActive(false);
            StoreCaseSetFreeModePropsListUI.Instance.OnHide.AddListener(e2 => {
                optionBar.gameObject.SetActive(true);
            });
        }
    }

    ///<summary>
    ///设置商店货架
    ///</summary>
    ///<param name="ui">货架项ui</param>
    private void ChangeStoreCase(StoreCaseItemUI ui)
    {
        StoreCaseBuildingListUI.ShowStoreCaseBuildingListUI(ui, CaseType.货架);
        StoreCaseBuildingListUI.Instance.OnSelect.AddListener(e =>
        {
            StoreCaseInfoData cVO = (StoreCaseBuildingListUI.Instance.GetSelectItem() as StoreCaseBuildingListItemUI).sciDA;
            // A case type with no remaining stock shows tip 22_38 and leaves the slot unchanged;
            // in both outcomes the list closes and the selection ends.
            if (cVO.RemainCount > 0)
            {
                // An existing case is first taken off shelves and cleared, then the new one goes
                // on, and the slot is recorded once in buildingCaseList before STORE_CASE_CHANGE
                // is sent.
                if (ui.sicEtyDA.HasCase())
                {
                    ui.sicEtyDA.sciDA.OffShelves(ui.sicEtyDA);
                    ui.sicEtyDA.UnSetCase();
                }
                cVO.OnShelves(ui.sicEtyDA);
                ui.sicEtyDA.SetCase(cVO);
                if (!myStoreMgr.buildingCaseList.Contains(ui))
                {
                    myStoreMgr.buildingCaseList.Add(ui);
                }
                eventMgr.Send("STORE_CASE_CHANGE");
            }
            else
            {
                TipsUI.ShowTips(configMgr.gameTextDic["22_38"]);
            }
            StoreCaseBuildingListUI.Instance.HideList();
            OnBtnBackClickHandle();
        });

        optionBar.gameObject.SetActive(false);
        StoreCaseBuildingListUI.Instance.OnHide.AddListener(e2 => {
            optionBar.gameObject.SetActive(true);
        });
    }

    ///<summary>
    ///设置门口商店货架
    ///</summary>
    ///<param name="ui">门口货架项ui</param>
    private void ChangeFrontStoreCase(StoreFrontCaseItemUI ui)
    {
        // Replacing a front case removes the current one, so the removal check guards the whole
        // action; if it fails, no list opens.
        if (!myStoreMgr.CheckCanRemoveFrontCase(ui.sfcEtyDA))
        {
            return;
        }

        // Front slots list CaseType.特殊 cases instead of CaseType.货架.
        StoreCaseBuildingListUI.ShowStoreCaseBuildingListUI(ui, CaseType.特殊);
        StoreCaseBuildingListUI.Instance.OnSelect.AddListener(e =>
        {
            StoreCaseInfoData cVO = (StoreCaseBuildingListUI.Instance.GetSelectItem() as StoreCaseBuildingListItemUI).sciDA;
            if (cVO.RemainCount > 0)
            {
                if (ui.sfcEtyDA.HasCase())
                {
                    ui.sfcEtyDA.sciDA.OffShelves(ui.sfcEtyDA);
                    ui.sfcEtyDA.UnSetCase();
                }
                cVO.OnShelves(ui.sfcEtyDA);
                ui.sfcEtyDA.SetCase(cVO);
                if (!myStoreMgr.buildingFrontCaseList.Contains(ui))
                {
                    myStoreMgr.buildingFrontCaseList.Add(ui);
                }
                eventMgr.Send("STORE_CASE_CHANGE");
            }
            else
            {
                TipsUI.ShowTips(configMgr.gameTextDic["22_38"]);
            }
            StoreCaseBuildingListUI.Instance.HideList();
            OnBtnBackClickHandle();
        });

        optionBar.gameObject.SetActive(false);
        StoreCaseBuildingListUI.Instance.OnHide.AddListener(e2 => {
            optionBar.gameObject.SetActive(true);
        });
    }

    ///<summary>
    ///为商店道具商品货架设定促销
    ///</summary>
    private void OnBtnSetPSRClickHadle()
    {
        UITools.PlayBtnClickSFX();
        // propsIDArr stays null unless a StoreCaseItemUI is selected.
        List<int> propsIDArr = null;
        if (this.selectStoreObject is StoreCaseItemUI)
        {
            propsIDArr = (this.selectStoreObject as StoreCaseItemUI).sicEtyDA.GetOnSellProps();
        }
        PropsShelfRegisterUI.ShowPropsShelfRegisterUI(propsIDArr);

        // Closing the register UI removes its OnSelect listeners, so the handler added below lasts
        // for this one opening.
        PropsShelfRegisterUI.OnHide.AddListener(e => {
            PropsShelfRegisterUI.OnSelect.RemoveAllListener();
        });

        PropsShelfRegisterUI.OnSelect.AddListener(e => {
            PropsShelfRegisterData data = PropsShelfRegisterUI.GetSelectData();
            if (data != null)
            {
                if (this.selectStoreObject is StoreCaseItemUI)
                {
                    StoreCaseItemUI item = this.selectStoreObject as StoreCaseItemUI;
                    // The chosen register data is applied only to a shelf that is both IsActivity
                    // and IsShelf; otherwise nothing is applied and the selection remains.
                    if (item.sicEtyDA.IsActivity && item.sicEtyDA.IsShelf)
                    {
                        item.sicEtyDA.SetPropsShelfRegister(data);
                        OnBtnBackClickHandle();
                    }
                }
            }
        });
    }

    ///<summary>
    ///点击展示属性combo
    ///</summary>
    private void OnBtnComboClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Reached through the combo button, which CheckSelectStoreObjectFunction enables only for
        // a case box with props, so the cast finds a case box there.
        PropsComboDicUI.ShowPropsComboDicUI((this.selectStoreObject as StoreCaseBoxItemUI).scbEtyDA.propsID);
    }

    ///<summary>
    ///点击下架道具
    ///</summary>
    private void OnBtnOffShelvesHandle()
    {
        UITools.PlayBtnClickSFX();
        // If the selection is not a case box, item is null and reading scbEtyDA throws; the catch
        // then clears the selection and the refresh below turns all buttons off.
        try
        {
            StoreCaseBoxItemUI item = this.selectStoreObject as StoreCaseBoxItemUI;
            if (item.scbEtyDA.HasProps())
            {
                item.scbEtyDA.spiDA.OffShelves();
                item.scbEtyDA.UnSetProps();
                item.RefreshStoreObjectSelect();
                myStoreMgr.emptyCaseBoxList.Remove(item);
                myStoreMgr.RefreshPropsToPropsComboEffect(item.scbEtyDA.floorIndex, item.scbEtyDA.caseIndex);
            }
        }
        catch (System.Exception)
        {
            this.selectStoreObject = null;
        }

        CheckSelectStoreObjectFunction();
    }

    ///<summary>
    ///点击撤除货架
    ///</summary>
    private void OnBtnRemoveCaseHandle()
    {
        // For a front case, CheckCanRemoveFrontCase already decided whether this button was
        // enabled; the selection stays, and the refresh recomputes buttons for the emptied slot.
        if (this.selectStoreObject is StoreCaseItemUI)
        {
            StoreCaseItemUI item = this.selectStoreObject as StoreCaseItemUI;
            item.sicEtyDA.sciDA.OffShelves(item.sicEtyDA);
            item.sicEtyDA.UnSetCase();
            item.RefreshStoreObjectSelect();
            if (myStoreMgr.buildingCaseList.Contains(item))
            {
                myStoreMgr.buildingCaseList.Remove(item);
            }
            MusicManager.GetInstance().PlayOneShotSoundEffect("sfx_break");
        }
        else if (this.selectStoreObject is StoreFrontCaseItemUI)
        {
            StoreFrontCaseItemUI item = this.selectStoreObject as StoreFrontCaseItemUI;
            item.sfcEtyDA.sciDA.OffShelves(item.sfcEtyDA);
            item.sfcEtyDA.UnSetCase();
            item.RefreshStoreObjectSelect();
            if (myStoreMgr.buildingFrontCaseList.Contains(item))
            {
                myStoreMgr.buildingFrontCaseList.Remove(item);
            }
            MusicManager.GetInstance().PlayOneShotSoundEffect("sfx_break");
        }
        CheckSelectStoreObjectFunction();
    }

    ///<summary>
    ///点击返回按钮
    ///</summary>
    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Undoes the selection state set in OnStoreObjectClickHandle, removes this screen from
        // popUIList and restarts time if no other UI holds a pause.
        activeCtrl.SetOptionBarShowActive(false, 1);
        activeCtrl.SetMainUIPanelShowActive(false, 1);
        activeCtrl.SetBtnConShowActive(false, 1);
        runningSpUI.HideUI();

        eventMgr.Send("STORE_OBJECT_HIDE_ACTIVE");
        this.selectStoreObject = null;
        popUIList.Remove(this);
        StartGameTimeRunning();
        this.btn_share.gameObject.SetActive(false);
    }

    ///<summary>
    ///点击企划按钮
    ///</summary>
    private void OnBtnPlanClickHandle()
    {
        UITools.PlayBtnClickSFX();

        // The new badge is cleared on first use by removing its pref, so CheckGameFunctionState
        // will not show it again.
        if (gameMgr.HasGamePrefs(GameFunctionType.楼层 + "_new"))
        {
            gameMgr.RemoveGamePrefs(GameFunctionType.楼层 + "_new");
            btn_plan.transform.Find("ani_new").gameObject.SetActive(false);
        }

        // The scene change is requested by event with the scene name, and the event object is
        // cleaned up after sending.
        EventData eda = new EventData("ENTER_SCENE");
        eda.SetParameter("name", "StoreView");
        eda.Send();
        eda.CleanUp();
    }

    ///<summary>
    ///点击天赋按钮
    ///</summary>
    private void OnBtnTalentClickHandle()
    {
        UITools.PlayBtnClickSFX();

        if (gameMgr.HasGamePrefs(GameFunctionType.办公室 + "_new"))
        {
            gameMgr.RemoveGamePrefs(GameFunctionType.办公室 + "_new");
            btn_talent.transform.Find("ani_new").gameObject.SetActive(false);
        }

        EventData eda = new EventData("ENTER_SCENE");
        eda.SetParameter("name", "StoreOffice");
        eda.Send();
        eda.CleanUp();
    }

    ///<summary>
    ///点击外出按钮
    ///</summary>
    private void OnBtnGoOutClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (gameMgr.HasGamePrefs(GameFunctionType.外出 + "_new"))
        {
            gameMgr.RemoveGamePrefs(GameFunctionType.外出 + "_new");
            btn_goOut.transform.Find("ani_new").gameObject.SetActive(false);
        }

        EventData eda = new EventData("ENTER_SCENE");
        eda.SetParameter("name", "City");
        eda.Send();
        eda.CleanUp();

        // Leaving for the city swaps to the map music.
        MusicManager.GetInstance().StopBacksound();
        MusicManager.GetInstance().PlayFadeBacksound("bgm_03_mapAndAllSceneTheme", true);
    }

    private void OnGameTimeRunnerHandle(float t)
    {
        // The null check covers ticks between StopStore and the next phase being added.
        if (gameFun != null)
        {
            gameFun();
        }
    }

    private void ActivityFun()
    {
        frontUI.Update();
    }

    private void RunningTimeFun()
    {
        // Each full real second adds 600 game seconds, and subtracting 1 from gamePassTime keeps
        // the leftover fraction. If the step would pass GameConst.storeCloseTime it is trimmed to
        // land exactly on it, and the phase hands over to WaitToCloseStore. E.g. at storeCloseTime
        // minus 200, time ends 400 past it and addTime becomes 200.
        int addTime = 600;
        // Time of day in seconds, with 86400 seconds per day.
        int time = gameMgr.GamePassTime % 86400;
        gamePassTime += Time.deltaTime;
        if (gamePassTime >= 1)
        {
            time += addTime;
            if (time >= GameConst.storeCloseTime)
            {
                addTime -= (time - GameConst.storeCloseTime);
                gameFun -= RunningTimeFun;
                gameFun += WaitToCloseStore;
            }
            gameMgr.AddGameTime(addTime);
            gamePassTime--;
        }

        // 79200 seconds is 22:00; before it, crowd time grows every frame by addTime times
        // deltaTime, truncated, e.g. 600 times 0.016 gives 9.
        if (time < 79200)
        {//22点后不再加人
            myStoreMgr.AddStoreCrowdPassTime((int)(addTime * Time.deltaTime * 1.00f));
        }
    }

    private void WaitToOpenStore()
    {
        // Fast-forwards to opening: every 0.05 real seconds adds 600 game seconds, about 12000 per
        // real second. The last step is trimmed to land on GameConst.storeOpenTime, e.g. at
        // storeOpenTime minus 100 only 100 is added; the phase then removes itself and starts the
        // day.
        gamePassTime += Time.deltaTime;
        if (gamePassTime >= 0.05f)
        {
            int addTime = 600;
            int time = gameMgr.GamePassTime % 86400;
            time += addTime;
            if (time >= GameConst.storeOpenTime)
            {
                addTime -= (time - GameConst.storeOpenTime);
                gameMgr.AddGameTime(addTime);
                gameFun -= WaitToOpenStore;
                StartNewDay();
            }
            else
            {
                gameMgr.AddGameTime(addTime);
            }
            // Subtracting rather than resetting keeps the leftover fraction for the next step.
            gamePassTime -= 0.05f;
        }
    }

    private void StartNewDay()
    {
        // A fair day skips the normal new-day checks and the store opening; JoinFair takes over.
        if (FairManager.GetInstance().IsJoinFair())
        {
            JoinFair();
        }
        else
        {
            FeedbackManager.GetInstance().ConfirmTodayFeedbackEffect();
            NewsManager.GetInstance().CheckGameNewsInNewDay();
            // The purchase list for the current mode is sent as a buffered function whose
            // continuation is only called when that list hides.
            new GameFunctionBufferEventData()
            {
                buffFun = fun => {
                    if (gameMgr.GameMode == GameModeType.StoryMode)
                    {
                        UIManager.GetInstance().ShowUI("PurchaseListUI", UITools.PopLayer);
                        PurchaseListUI.OnHide.AddListener(e =>
                        {
                            fun();
                        });
                    }
                    else if (gameMgr.GameMode == GameModeType.FreeMode)
                    {
                        UIManager.GetInstance().ShowUI("FreeModePurchaseListUI", UITools.PopLayer);
                        FreeModePurchaseListUI.OnHide.AddListener(e =>
                        {
                            fun();
                        });
                    }
                },
                buffName = "StoreUI line:889"
            }.Send();
            ClerkManager.GetInstance().RefreshClerkStateInNewDay();
            OfficeManager.GetInstance().CheckOfficeStateInNewDay();
            StationManager.GetInstance().CheckGameStationInNewDay();
            OfficeAdvExecuteManager.GetInstance().CheckAdvVisitorInNewDay();
            gameMgr.CreateStoreIncomeDataInNewDay();
            if (gameMgr.GameMode == GameModeType.StoryMode)
            {
                StoryManager.GetInstance().CheckStoryInNewDay();

                NoviceManager.GetInstance().CheckStoreGuideInNewDay();
            }

            FairManager.GetInstance().CheckGameFairInNewDay();

            // Opening the store and posting yesterday's fixed-cost tips are sent as another
            // buffered function after the new-day checks.
            new GameFunctionBufferEventData()
            {
                buffFun = fun => {
                    OpenStore();

                    StoreIncomeData sidaY = gameMgr.GetYesterdayIncomeData();
                    // One EventData is reused: each non-zero cost overwrites tips and sends, so
                    // only charged costs appear, e.g. rent 0 and salary 300 yields one salary tip.
                    // CleanUp runs once at the end.
                    EventData eda = new EventData("ADD_STORE_TIPS");
                    if (sidaY.fixedCaseRent != 0)
                    {
                        eda.SetParameter("tips", configMgr.gameTextDic["22_39"].Replace("[value]", sidaY.fixedCaseRent.ToString()));
                        eda.Send();
                    }
                    if (sidaY.fixedClerkSalary != 0)
                    {
                        eda.SetParameter("tips", configMgr.gameTextDic["22_40"].Replace("[value]", sidaY.fixedClerkSalary.ToString()));
                        eda.Send();
                    }
                    if (sidaY.fixedFloorRent != 0)
                    {
                        eda.SetParameter("tips", configMgr.gameTextDic["22_41"].Replace("[value]", sidaY.fixedFloorRent.ToString()));
                        eda.Send();
                    }
                    if (sidaY.fixedTax != 0)
                    {
                        eda.SetParameter("tips", configMgr.gameTextDic["22_42"].Replace("[value]", sidaY.fixedTax.ToString()));
                        eda.Send();
                    }
                    eda.CleanUp();

                    fun();
                },
                buffName = "StoreUI line:930"
            }.Send();
        }
    }

    private void WaitToCloseStore()
    {
        // Polled every tick after closing time until the manager allows closing; the day is then
        // settled before the store closes.
        if (myStoreMgr.CheckCanCloseStore())
        {
            OverThisDay();
            CloseStore();

            gameFun -= WaitToCloseStore;
            if (gameMgr.GameMode == GameModeType.FreeMode)
            {
                FreeModeManager.GetInstance().RefreshFreeModeDataInNewDay();
            }

            // The daily report is sent as a buffered function; when it completes, a second one
            // advances the clock to the next midnight and starts the save, and only then is the
            // outer continuation called.
            GameFunctionBufferEventData buffEDA = new GameFunctionBufferEventData();
            buffEDA.buffFun = fun => {
                DailyUI3.ShowDailyUI();
                DailyUI3.OnComplete.AddListener(e => {
                    DailyUI3.OnComplete.RemoveAllListener();
                    buffEDA = new GameFunctionBufferEventData();
                    buffEDA.buffFun = fun2 => {
                        // 86400 minus the time of day moves to the next midnight, e.g. 82800
                        // (23:00) adds 3600; a clock exactly at midnight gets a full 86400.
                        gameMgr.AddGameTime(86400 - (gameMgr.GamePassTime % 86400));
                        // fun2 is called right after the coroutine starts, without waiting for the
                        // save; SaveGame itself adds WaitToOpenStore when done.
                        GameRunner.CurrMainRunner.StartCoroutine(SaveGame());
                        fun2();
                    };
                    buffEDA.buffName = "StoreUI line:1000";
                    buffEDA.Send();
                    fun();
                });
            };
            buffEDA.buffName = "StoreUI line:1006";
            buffEDA.Send();
        }
    }

    ///<summary>
    ///清空当天影响
    ///</summary>
    private void OverThisDay()
    {
        // Income is settled before the visitor and order lists are cleared, then OVER_THIS_DAY is
        // sent to other listeners.
        myStoreMgr.SettlementIncomeInThisDay();
        myStoreMgr.readyVisitorList.Clear();
        myStoreMgr.needPlaceAnOrderProps.Clear();
        ProjectManager.GetInstance().SettlementProjectInThisDay();
        NewsManager.GetInstance().RandomNews();
        ClerkManager.GetInstance().RefreshClerkStateOverThisDay();

        eventMgr.Send("OVER_THIS_DAY");
    }

    ///<summary>
    ///参加展会
    ///</summary>
    private void JoinFair()
    {
        // Global time scale is reset to 1 before the fair conversation and preparation.
        Time.timeScale = 1;
        ConversationUI.ShowConversationUI(null, 120);
        ConversationUI.OnHide.AddListener(e => {
            UIManager.GetInstance().ShowUI("FairPrepareUI");
            FairPrepareUI.OnSelectComplete.AddListener(e2 => {
                UIManager.GetInstance().HideUI("FairPrepareUI");
                FairPrepareUI.OnSelectComplete.RemoveAllListener();
                frontUI.StartFair();
                gameFun += WaitToGotoFair;
                // All listeners are removed for the fair; GotoFair re-adds only PLAY_GAME and
                // PAUSE_GAME, and WaitToComeBackFair restores the rest.
                RemoveListener();
                if (gameMgr.CurrGuideData != null)
                {
                    UIManager.GetInstance().HideUI("GuideUI");
                }
            });
        });
    }

    private void WaitToGotoFair()
    {
        gamePassTime += Time.deltaTime;
        // After 5 real seconds of ticks the screen fades to black over 1 second and hands over to
        // GotoFair, which counts again from 0.
        if (gamePassTime >= 5)
        {
            gameFun -= WaitToGotoFair;
            gameFun += GotoFair;
            gamePassTime = 0;

            BlackUI.FadeIn(1);
            BlackUI.OnFadeComplete.AddListener(e => {
                BlackUI.OnFadeComplete.RemoveAllListener();
                // base.HideUI hides only this screen; the StoreUI override would also stop the
                // runner, and GotoFair needs it ticking.
                base.HideUI();
                UIManager.GetInstance().ShowUI("FairLoadingUI", UITools.BlackScreenLayer);
                MusicManager.GetInstance().PlayFadeBacksound("bgm_05_fairTHeme", true);
            });
        }
    }

    private void GotoFair()
    {
        gamePassTime += Time.deltaTime;
        // Seven seconds after the fade, time stops for the fair itself and the fair UI is set up.
        if (gamePassTime >= 7)
        {
            gameFun -= GotoFair;
            gamePassTime = 0;
            StopGameTimeRunning();

            UIManager.GetInstance().HideUI("MainUI");
            UIManager.GetInstance().HideUI("FairLoadingUI");
            UIManager.GetInstance().ShowUI("FairUI");
            (UIManager.GetInstance().GetUIByName("FairUI") as FairUI).InitFairData();
            // The return path is wired before entering: on fair completion, fade to black, bring
            // back this screen and MainUI, restart time, add 7200 game seconds (two hours), fade
            // back in, then start WaitToComeBackFair.
            FairUI.OnComplete.AddListener(e2 => {
                FairUI.OnComplete.RemoveAllListener();
                MusicManager.GetInstance().StopFadeBacksound();
                BlackUI.FadeIn(2);
                BlackUI.OnFadeComplete.AddListener(e3 => {
                    BlackUI.OnFadeComplete.RemoveAllListener();
                    base.ShowUI();
                    StartGameTimeRunning();
                    UIManager.GetInstance().HideUI("FairUI");
                    UIManager.GetInstance().ShowUI("MainUI", UITools.TipsLayer);
                    (UIManager.GetInstance().GetUIByName("MainUI") as MainUI).transfrom.SetAsLastSibling();
                    gameMgr.AddGameTime(7200);
                    BlackUI.FadeOut(0.5f);
                    BlackUI.OnFadeComplete.AddListener(e4 => {
                        BlackUI.OnFadeComplete.RemoveAllListener();
                        UIManager.GetInstance().HideUI("BlackUI");
                        eventMgr.AddListener("PLAY_GAME", OnPlayGameHandle);
                        eventMgr.AddListener("PAUSE_GAME", OnPauseGameHandle);
                        frontUI.StopFair();
                        (UIManager.GetInstance().GetUIByName("FairUI") as FairUI).CleanFairData();
                        gameFun += WaitToComeBackFair;
                    });
                });
            });
            // Fades out of black into the fair, and EnterFair runs when that fade ends.
            BlackUI.FadeOut(2);
            BlackUI.OnFadeComplete.AddListener(eda => {
                UIManager.GetInstance().HideUI("BlackUI");
                BlackUI.OnFadeComplete.RemoveAllListener();
                (UIManager.GetInstance().GetUIByName("FairUI") as FairUI).EnterFair();
            });
        }
    }

    private void WaitToComeBackFair()
    {
        gamePassTime += Time.deltaTime;
        if (gamePassTime >= 5)
        {
            gamePassTime = 0;
            gameFun -= WaitToComeBackFair;
            // Five seconds after the return the store closes, the clock moves to the next midnight
            // and the game saves; SaveGame then adds WaitToOpenStore for the next day.
            CloseStore();

            gameMgr.AddGameTime(86400 - (gameMgr.GamePassTime % 86400));
            if (gameMgr.HasGuide())
            {
                UIManager.GetInstance().ShowUI("GuideUI", UITools.PopLayer);
            }
            GameRunner.CurrMainRunner.StartCoroutine(SaveGame());
            // Restores the full listener set removed in JoinFair; AddListener removes PLAY_GAME
            // and PAUSE_GAME first, so the ones re-added in GotoFair are not doubled.
            AddListener();
        }
    }

    private IEnumerator SaveGame()
    {
        UIManager.GetInstance().ShowUI("SaveFilesProcessinsUI", UITools.BlackScreenLayer);
        // WaitForSecondsRealtime keeps the 2-second wait independent of Time.timeScale.
        yield return new WaitForSecondsRealtime(2);
        gameMgr.SaveGame();
        UIManager.GetInstance().HideUI("SaveFilesProcessinsUI");
        // Adding WaitToOpenStore here starts the next day's fast-forward only after the save is
        // written.
        gameFun += WaitToOpenStore;
    }

    #endregion
    #endregion
}
