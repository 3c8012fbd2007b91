/*
 * Runs one trade-fair session on top of the shared fair data in FairManager. InitUI builds four
 * sub-panels, the option bar and a GameRunner whose ticks call gameFun, a multicast delegate.
 * EnterFair plays the arrival, a conversation and the intro; StartFair then subscribes
 * RunningTimeFun and ActivityFun. Once the clock reaches GameConst.fairOverTime, RunningTimeFun is
 * swapped for WaitToStopFair, which waits for visitors to leave before the outro and StopFair's
 * rank, conversation and result chain. popUIList counts open popups, including this panel while an
 * object is selected, and the game timer runs only while that list is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

//自定义UI
public class FairUI : BaseCustomUI 
{
    //完成处理
    private static EventDispatcher<EventData> onCompleteDispatcher;

    /// <summary>
    /// UI 名
    /// </summary>
    public const string UIName = "FairUI";
    
    /// <summary>
    /// 快捷按钮容器
    /// </summary>
    public RectTransform btnCon;

    /// <summary>
    /// 快捷按钮-排行榜
    /// </summary>
    Button btn_rank;
    /// <summary>
    /// 快捷按钮-道具大全
    /// </summary>
    Button btn_props;
    /// <summary>
    /// 快捷按钮-快捷-值班表
    /// </summary>
    Button btn_duty;
    /// <summary>
    /// 快捷按钮-更多
    /// </summary>
    Button btn_more;
    /// <summary>
    /// 换肤UI
    /// </summary>
    FairSkinUI skinUI;
    /// <summary>
    /// 商店UI
    /// </summary>
    FairStoreUI storeUI;
    /// <summary>
    /// 提示UI
    /// </summary>
    FairTipsUI tipsUI;
    /// <summary>
    /// 计时器UI
    /// </summary>
    FairTimeUI timerUI;
    /// <summary>
    /// 帮助UI
    /// </summary>
    Button btn_help;
    /// <summary>
    /// 选项容器
    /// </summary>
    public RectTransform optionBar;
    /// <summary>
    /// 按钮处理字典
    /// </summary>
    Dictionary<string, Action> opBarHandleDic;
    /// <summary>
    /// 选项 UI
    /// </summary>
    CommonOptionBarUI opBarUI;
    /// <summary>
    /// 活动控制器
    /// </summary>
    FairActiveUICtrl activeCtrl;
    /// <summary>
    /// 游戏运行计时器
    /// </summary>
    GameRunner gameTimeRunner;
    /// <summary>
    /// 游戏方法
    /// </summary>
    Action gameFun;
    /// <summary>
    /// 游戏时间
    /// </summary>
    float gamePassTime;

    /// <summary>
    /// 选择的
    /// </summary>
    BaseUI selectStoreObject;

    /// <summary>
    /// 弹出面版集合
    /// </summary>
    List<BaseUI> popUIList;

    /// <summary>
    /// 标题
    /// </summary>
    Text txt_title;

    /// <summary>
    /// 交易会管理器
    /// </summary>
    FairManager fairMgr;

    /// <summary>
    /// 按钮文本1
    /// </summary>
    string btnText1;

    /// <summary>
    /// 按钮文本2
    /// </summary>
    string btnText2;

    /// <summary>
    /// Gets the on complete.
    /// </summary>
    /// <value>The on complete.</value>
    public static EventDispatcher<EventData> OnComplete
    {
        // Created on first read. StopFair checks the backing field, not this property, so
        // completion is dispatched only if some caller has read OnComplete at least once, normally
        // to subscribe.
        get
        {
            if (onCompleteDispatcher == null)
            {
                onCompleteDispatcher = new EventDispatcher<EventData>();
            }
            return onCompleteDispatcher;
        }
    }

    //构造函数
    public FairUI(GameObject _assets) : base(_assets) { }

    // Use this for initialization
    protected override void InitUI()
    {
        base.InitUI();

        //换肤
        skinUI = new FairSkinUI(transfrom.Find("SkinCon").gameObject);
        // Each sub-panel is hidden right after it is built, so none of them shows until ShowUI
        // displays all four together.
        skinUI.HideUI();

        //商店
        storeUI = new FairStoreUI(transfrom.Find("StoreCon").gameObject);
        storeUI.HideUI();

        //提示
        tipsUI = new FairTipsUI(transfrom.Find("TipsCon").gameObject);
        tipsUI.HideUI();

        //计时
        timerUI = new FairTimeUI(transfrom.Find("timeCon").gameObject);
        timerUI.HideUI();

        //帮助
        btn_help = GetComponentByChild<Button>("btn_help");

        //快捷按钮容器
        btnCon = GetComponentByChild<RectTransform>("btnCon");
        // These lookups search under btnCon, so btnCon must be assigned on the line above first.
        btn_rank = btnCon.Find("btn_rank").GetComponent<Button>();
        btn_props = btnCon.Find("btn_props").GetComponent<Button>();
        btn_duty = btnCon.Find("btn_duty").GetComponent<Button>();
        btn_more = btnCon.Find("btn_more").GetComponent<Button>();

        optionBar = GetComponentByChild<RectTransform>("optionBar");

        //初始化选项UI容器
        opBarUI = CommonOptionBarUI.GetNewEntity();
        //设置父级
        opBarUI.SetParent(optionBar);
        //显示1
        opBarUI.transfrom.anchoredPosition = Vector2.zero;
        // The option bar keeps a reference to this one dictionary. RenderUIText later clears and
        // refills it in place, so it must never be replaced with a new instance.
        opBarHandleDic = new Dictionary<string, Action>();
        //设置功能字典
        opBarUI.SetButtonHandle(opBarHandleDic);
        //设置返回按钮事件
        opBarUI.SetBackHandle(OnBtnBackClickHandle);

        //游戏事件计时器
        gameTimeRunner = new GameRunner(OnGameTimeRunnerHandle, 0f, 0f);

        //初始化弹出的UI
        popUIList = new List<BaseUI>();

        //活动显示控制器
        activeCtrl = new FairActiveUICtrl(this);

        //查找标题
        txt_title = skinUI.transfrom.Find("img_titleBG/txt_title").GetComponent<Text>();

        //交易会管理器
        fairMgr = FairManager.GetInstance();
    }

    //渲染UI文本
    protected override void RenderUIText()
    {
        base.RenderUIText();

        //标题
        txt_title.text = configMgr.gameTextDic["11_20"];

        // The two button labels are both the visible text and the keys of opBarHandleDic.
        // SetButtonActive finds buttons by the same strings, so a label change takes effect only
        // after this method runs again.
        opBarUI.SetTip(configMgr.gameTextDic["11_36"]);

        btnText1 = configMgr.gameTextDic["b_11"];
        btnText2 = configMgr.gameTextDic["b_12"];

        //按钮字典
        opBarHandleDic.Clear();
        //设置功能字典
        opBarHandleDic.Add(btnText1, OnBtnComboClickHandle);
        // Clearing first lets the text be rendered more than once. If both labels were the same
        // string, Dictionary.Add would throw an ArgumentException on this second key.
        opBarHandleDic.Add(btnText2, OnBtnOffShelvesHandle);
    }

    /// <summary>
    /// 初始化交易会数据
    /// </summary>
    public void InitFairData()
    {
        // Store data is created and ranked in the manager before the store panel initialises.
        fairMgr.InitFairStoreData();
        fairMgr.RefreshStoreRank();
        storeUI.InitFairData();
    }

    /// <summary>
    /// 清除交易会数据
    /// </summary>
    public void CleanFairData()
    {
        // Teardown runs in the opposite order to InitFairData: the store panel first, then the
        // manager data. activeCtrl is then reset to its initial state.
        storeUI.CleanFairData();
        fairMgr.CleanFairStoreData();
        activeCtrl.InitState();
    }

    #region UI 行为 - 显示隐藏更新等
    /// <summary>
    /// 显示UI
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        storeUI.ShowUI();
        skinUI.ShowUI();
        // FairTipsUI.ShowUI restarts its timer only when tips are already queued.
        tipsUI.ShowUI();
        timerUI.ShowUI();
    }

    /// <summary>
    /// 隐藏UI
    /// </summary>
    public override void HideUI()
    {
        base.HideUI();
        storeUI.HideUI();
        skinUI.HideUI();
        tipsUI.HideUI();
        timerUI.HideUI();
    }

    /// <summary>
    /// 开启游戏的时间计时
    /// </summary>
    public void StartGameTimeRunning()
    {
        //没有开启的弹出UI 并且有游戏事件的时候，才是开启
        if (popUIList.Count <= 0 && !gameTimeRunner.IsRunning && gameFun != null)
        {
            // Reached only when no popup is open, the runner is stopped and gameFun is set. Before
            // StartFair, and after WaitToStopFair or PlayAniOutro clear gameFun, any call here
            // does nothing. Its three side effects are undone one for one in StopGameTimeRunning,
            // which passes the same second argument 2.
            gameTimeRunner.Start();
            timerUI.SetTimeRunning(true);
            activeCtrl.SetBtnConShowActive(false, 2);
            storeUI.ShowEntity();
        }
    }

    /// <summary>
    /// 停止游戏的时间计时
    /// </summary>
    public void StopGameTimeRunning()
    {
        // The IsRunning guard lets several pause events arrive in a row while the button container
        // and store entities are toggled only once.
        if (gameTimeRunner.IsRunning)
        {
            gameTimeRunner.Stop();
            timerUI.SetTimeRunning(false);
            activeCtrl.SetBtnConShowActive(true, 2);
            storeUI.HideEntity();
        }
    }
    #endregion

    #region 事件侦听处理
    /// <summary>
    /// 添加侦听
    /// </summary>
    protected override void AddListener()
    {
        //先移除全部的侦听
        RemoveListener();

        //按钮事件
        btn_help.onClick.AddListener(OnBtnHelpClickHandle);
        // RemoveListener runs first above, so a second AddListener call, such as the one in
        // StartFair, does not attach each handler twice.
        btn_duty.onClick.AddListener(OnBtnDutyClickHandle);
        btn_rank.onClick.AddListener(OnBtnRankClickHandle);
        btn_props.onClick.AddListener(OnBtnPropsClickHandle);
        btn_more.onClick.AddListener(OnBtnMoreClickHandle);

        //商店对象点击
        eventMgr.AddListener("FAIR_OBJECT_CLICK", OnFairObjectClickHandle);

        //游戏运行
        eventMgr.AddListener("PLAY_GAME", OnPlayGameHandle);
        //游戏暂停
        eventMgr.AddListener("PAUSE_GAME", OnPauseGameHandle);
    }

    /// <summary>
    /// 移除侦听
    /// </summary>
    protected override void RemoveListener()
    {
        //按钮事件
        btn_help.onClick.RemoveListener(OnBtnHelpClickHandle);
        // PlayAniOutro calls this, so during the outro and result chain no button clicks, object
        // clicks or PLAY_GAME and PAUSE_GAME events reach this panel.
        btn_duty.onClick.RemoveListener(OnBtnDutyClickHandle);
        btn_rank.onClick.RemoveListener(OnBtnRankClickHandle);
        btn_props.onClick.RemoveListener(OnBtnPropsClickHandle);
        btn_more.onClick.RemoveListener(OnBtnMoreClickHandle);

        //商店对象点击
        eventMgr.RemoveListener("FAIR_OBJECT_CLICK", OnFairObjectClickHandle);

        //游戏运行
        eventMgr.RemoveListener("PLAY_GAME", OnPlayGameHandle);
        //游戏暂停
        eventMgr.RemoveListener("PAUSE_GAME", OnPauseGameHandle);
    }
    #endregion
    #region 按钮事件

    /// <summary>
    /// 按钮-套牌
    /// </summary>
    void OnBtnComboClickHandle()
    {
        UITools.PlayBtnClickSFX();

        // The cast relies on the selection being a box item. CheckSelectStoreObjectFunction
        // enables this button only for a box in store 0 that holds props.
        int propsID = (selectStoreObject as FairStoreBoxItemUI).boxEtyDA.fpiDA.id;
        List<PropsComboVO> tempPropsComboList = new List<PropsComboVO>();
        foreach (PropsComboVO pcVO in FairManager.GetInstance().propsComboList)
        {
            // Keeps every combo whose ID list contains the prop. For example, with prop 7, the
            // combos [3,7] and [7,9] are kept and [1,2] is skipped.
            if (pcVO.comboIDList.Contains(propsID))
            {
                tempPropsComboList.Add(pcVO);
            }
        }
        PropsComboDicUI.ShowPropsComboDicUI(propsID, tempPropsComboList);
    }

    /// <summary>
    /// 按钮-下架
    /// </summary>
    void OnBtnOffShelvesHandle()
    {
        UITools.PlayBtnClickSFX();

        FairStoreBoxItemUI ui = selectStoreObject as FairStoreBoxItemUI;
        // Only a box that holds props is emptied. The prop goes off shelves, the box is cleared
        // and deselected, and the selection is dropped.
        if (ui.boxEtyDA.HasProps())
        {
            ui.boxEtyDA.fpiDA.OffShelves();
            ui.boxEtyDA.UnSetProps();
            ui.SetFairObjectSelect(false);
            selectStoreObject = null;

            FairStoreEntityData fsDA = fairMgr.GetFairStoreData(ui.boxEtyDA.storeIndex);
            // Removes the item from the store's emptyCaseBoxList, the list ChangeProps adds a box
            // item to when it places a prop in it. The combo refresh then recomputes for that
            // store.
            fsDA.emptyCaseBoxList.Remove(ui);
            fairMgr.RefreshPropsToPropsCombo(fsDA.storeIndex);
        }

        // Runs even when nothing was removed. With the selection now null, both option buttons end
        // up disabled.
        CheckSelectStoreObjectFunction();
    }
    /// <summary>
    /// 按钮-排行榜
    /// </summary>
    void OnBtnRankClickHandle()
    {
        UITools.PlayBtnClickSFX();
        FairChartUI.ShowRankPanel();
    }

    /// <summary>
    /// 按钮-道具大全
    /// </summary>
    void OnBtnPropsClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // Passes null instead of a box, unlike ChangeProps, which passes the selected box's data.
        FairPropsListUI.ShowFairPropsListUI(null);
    }

    /// <summary>
    /// 按钮-更多
    /// </summary>
    void OnBtnMoreClickHandle()
    {
        UITools.PlayBtnClickSFX();

        //关闭自己
        gameObject.SetActive(false);
        //开启游客信息UI
        BaseSingle<UIManager>.GetInstance().ShowUI("FairInfoUI");
        //添加隐藏监听
        FairInfoUI.OnHide.AddListener((EventData e2) =>
        {
            // Re-activates this panel's GameObject, which was deactivated just above, once
            // FairInfoUI hides.
            gameObject.SetActive(true);
        });

        //全局黑屏
        BlackUI.SetDefaultColor(Color.black);
        // The fade-complete handler first removes all OnFadeComplete listeners, including itself,
        // and then hides BlackUI, so it runs only once per fade.
        BlackUI.FadeOut(0.25f);
        //添加黑屏完成事件
       BlackUI.OnFadeComplete.AddListener((EventData eda3) => {
            //移除通知
            BlackUI.OnFadeComplete.RemoveAllListener();
            //隐藏黑屏
            BaseSingle<UIManager>.GetInstance().HideUI("BlackUI");
        });
    }

    /// <summary>
    /// 按钮-值班表
    /// </summary>
    void OnBtnDutyClickHandle()
    {
        UITools.PlayBtnClickSFX();

        //添加值班表列表
        if (!popUIList.Contains(this))
        {
            // Registering this panel as a popup stops the timer until the duty list hides. The
            // Contains check keeps a single entry, which the hide handler's single Remove then
            // clears.
            popUIList.Add(this);
        }
        StopGameTimeRunning();

        //显示
        FairClerkDutyListUI.Instance.ShowList();
        //添加隐藏监听
        FairClerkDutyListUI.Instance.OnHide.AddListener((EventData e) => {
            //移除值班
            popUIList.Remove(this);
            //开启时间计时
            StartGameTimeRunning();
        });
    }

    /// <summary>
    /// 按钮-帮助
    /// </summary>
    void OnBtnHelpClickHandle()
    {
        UITools.PlayBtnClickSFX();

        ShowFairRuleUI.ShowShowFairRuleUI();
    }

    /// <summary>
    /// 按钮-返回
    /// </summary>
    void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();

        //隐藏容器
        activeCtrl.SetOptionBarShowActive(false, 1);
        // These calls use the second argument 1, the same value OnFairObjectClickHandle passes
        // when it shows both containers.
        activeCtrl.SetBtnConShowActive(false, 1);

        //发送隐藏高亮通知
        eventMgr.Send("FAIR_OBJECT_HIDE_ACTIVE");

        //清除选择对象
        selectStoreObject = null;

        //移除弹出UI
        popUIList.Remove(this);
        //开启游戏计时
        StartGameTimeRunning();
    }
    #endregion

    #region 事件回调处理

    /// <summary>
    /// 游戏开始
    /// </summary>
    /// <param name="e"></param>
    void OnPlayGameHandle(EventData e)
    {
        //获取弹出UI
        BaseUI popUI = e.GetParameter<BaseUI>("ui");
        //移除UI
        popUIList.Remove(popUI);

        //开启游戏计时
        StartGameTimeRunning();
    }

    /// <summary>
    /// 游戏暂停
    /// </summary>
    /// <param name="e"></param>
    void OnPauseGameHandle(EventData e)
    {
        //获取弹出UI
        BaseUI popUI = e.GetParameter<BaseUI>("ui");
        //添加UI
        popUIList.Add(popUI);

        //关闭游戏计时器
        StopGameTimeRunning();
    }

    /// <summary>
    /// fair objects点击回调处理
    /// </summary>
    /// <param name="e"></param>
    void OnFairObjectClickHandle(EventData e)
    {
        //保存对象
        BaseUI ui = e.GetParameter<BaseUI>("UI");

        //是否同一个实例
        if (selectStoreObject == ui)
        {
            //判断类型
            if (selectStoreObject is FairStoreBoxItemUI)
            {
                //转型
                FairStoreBoxItemUI boxUI = selectStoreObject as FairStoreBoxItemUI;
                //箱子的位置
                if (boxUI.boxEtyDA.storeIndex == 0)
                {
                    // This branch runs when the already-selected object is clicked again. In store
                    // 0, an incomplete box goes to ChangeProps and any other box goes to FixBox. A
                    // box in another store goes to DestructionBox, and a lane of any store other
                    // than 0 goes to RobGuest.
                    if (boxUI.boxEtyDA.isInComplete)
                    {
                        //换道具
                        ChangeProps(boxUI);
                    }
                    else
                    {
                        //修复箱子
                        FixBox(boxUI.boxEtyDA);
                    }
                }
                else
                {
                    //破坏箱子
                    DestructionBox(boxUI.boxEtyDA);
                }
            }
            else if (selectStoreObject is FairStoreLaneUI)
            {
                //转型
                FairStoreLaneUI laneUI = selectStoreObject as FairStoreLaneUI;
                //泳衣试穿店
                if (laneUI.fsEtyDA.storeIndex != 0)
                {
                    //抢客人
                    RobGuest(laneUI.fsEtyDA);
                }
            }
        }
        else
        {
            //是不是NULL
            if (selectStoreObject == null)
            {
                //显示选项
                activeCtrl.SetOptionBarShowActive(true, 1);
                // This branch runs when an object is picked while nothing is selected. It shows
                // both containers, registers this panel as a popup, pauses time and turns on
                // highlights. Moving from one object straight to another skips all of this and
                // only moves the selection highlight.
                activeCtrl.SetBtnConShowActive(true, 1);

                //添加UI
                if (!popUIList.Contains(this))
                {
                    popUIList.Add(this);
                }
                //关闭游戏计时器
                StopGameTimeRunning();

                //发送显示高亮通知
                eventMgr.Send("FAIR_OBJECT_SHOW_ACTIVE");
            }
            else
            {
                //判断类型
                if (selectStoreObject is FairStoreBoxItemUI)
                {
                    (selectStoreObject as FairStoreBoxItemUI).SetFairObjectSelect(false);
                }
                else if (selectStoreObject is FairStoreLaneUI)
                {
                    (selectStoreObject as FairStoreLaneUI).SetFairObjectSelect(false);
                }
            }

            //保存选择对象
            selectStoreObject = ui;

            //判断类型
            if (selectStoreObject is FairStoreBoxItemUI)
            {
                (selectStoreObject as FairStoreBoxItemUI).SetFairObjectSelect(true);
            }
            else if (selectStoreObject is FairStoreLaneUI)
            {
                (selectStoreObject as FairStoreLaneUI).SetFairObjectSelect(true);
            }
        }

        //功能按钮检查
        CheckSelectStoreObjectFunction();
    }

    /// <summary>
    /// 检查当前选择storeObject功能
    /// </summary>
    void CheckSelectStoreObjectFunction()
    {
        // Both buttons start disabled and are re-enabled together only for a box in store 0 that
        // holds props. A selected lane, an empty box, a box in another store or no selection
        // leaves both off.
        opBarUI.SetButtonActive(btnText1, false);
        opBarUI.SetButtonActive(btnText2, false);

        //不是NULL
        if(selectStoreObject != null && selectStoreObject is FairStoreBoxItemUI)
        {
            FairStoreBoxItemUI ui = selectStoreObject as FairStoreBoxItemUI;
            if(ui.boxEtyDA.storeIndex == 0 && ui.boxEtyDA.HasProps())
            {
                opBarUI.SetButtonActive(btnText1, true);
                opBarUI.SetButtonActive(btnText2, true);
            }
        }
    }

    /// <summary>
    /// 抢客人
    /// </summary>
    void RobGuest(FairStoreEntityData fsDA)
    {
        //未抢
        if (!fsDA.isRobGuest)
        {
            //获得商店数据
            FairStoreEntityData sDA = fairMgr.GetFairStoreData(0);
            // A first click adds this store to store 0's waitToRobGuestList and sends
            // FAIR_ROBGUEST. A second click takes it off again and sends nothing. The promo icon
            // is refreshed either way, and stores already marked isRobGuest are ignored.
            if (sDA.waitToRobGuestList.IndexOf(fsDA) == -1)
            {
                //保存待抢
                sDA.waitToRobGuestList.Add(fsDA);

                //发送准备抢客人通知
                EventData eData = new EventData("FAIR_ROBGUEST");
                // The event carries store 0's data under the key fsDA, not the store being
                // targeted.
                eData.SetParameter("fsDA", sDA);
                eData.Send();
                eData.CleanUp();
            }
            else
            {
                //撤销待抢
                sDA.waitToRobGuestList.Remove(fsDA);
            }

            //刷新抢客提示
            fsDA.assets.RefreshPromoIocn();
        }
    }

    /// <summary>
    /// 修理箱子
    /// </summary>
    void FixBox(FairStoreBoxEntityData fsbDA)
    {
        //没有修理
        if (!fsbDA.isFix && !fsbDA.isInComplete)
        {
            //获得商店数据
            FairStoreEntityData sDA = fairMgr.GetFairStoreData(0);
            // Acts only on a complete box that is not already being fixed. It toggles the box in
            // store 0's waitToFixBoxList: adding it sends FAIR_FIX_BOX, removing it does not.
            if (sDA.waitToFixBoxList.IndexOf(fsbDA) == -1)
            {
                //保存待修理
                sDA.waitToFixBoxList.Add(fsbDA);

                //发送准备修理箱子通知
                EventData eData = new EventData("FAIR_FIX_BOX");
                eData.SetParameter("fsDA", sDA);
                eData.Send();
                eData.CleanUp();
            }
            else
            {
                //供货员从待修理列表中移除
                sDA.waitToFixBoxList.Remove(fsbDA);
            }

            //刷新修理提示
            fsbDA.itemUI.RefreshFixIocn();
        }
    }
    
    /// <summary>
    /// 破坏箱子
    /// </summary>
    void DestructionBox(FairStoreBoxEntityData fsbDA)
    {
        //没有破坏
        if (!fsbDA.isDestroy && !fsbDA.isFix && fsbDA.isInComplete)
        {
            //获得商店数据
            FairStoreEntityData sDA = fairMgr.GetFairStoreData(0);
            // Acts only on an incomplete box that is neither destroyed nor being fixed. It toggles
            // the box in store 0's waitToDestructionBoxList, even though the box belongs to
            // another store, and sends FAIR_DESTRUCTION_BOX only when adding.
            if (sDA.waitToDestructionBoxList.IndexOf(fsbDA) == -1)
            {
                //保存待破坏
                sDA.waitToDestructionBoxList.Add(fsbDA);

                //发送准备破坏箱子通知
                EventData eData = new EventData("FAIR_DESTRUCTION_BOX");
                eData.SetParameter("fsDA", sDA);
                eData.Send();
                eData.CleanUp();
            }
            else
            {
                //从待破坏列表中移除
                sDA.waitToDestructionBoxList.Remove(fsbDA);
            }

            //刷新破坏提示
            fsbDA.itemUI.RefreshFistIocn();
        }
    }
    /// <summary>
    /// 改变道具
    /// </summary>
    void ChangeProps(FairStoreBoxItemUI ui)
    {
        //保存该商店信息
        FairStoreEntityData fsDA = fairMgr.GetFairStoreData(ui.boxEtyDA.storeIndex);
        //打开道具列表UI
        FairPropsListUI.ShowFairPropsListUI(ui.boxEtyDA);
        //添加道具管理UI选择确认事件
        FairPropsListUI.OnConfirm.AddListener((EventData e2) =>
            {
                //获得选择的道具信息
                FairPropsInfoData fpiDA = FairPropsListUI.GetSelectFairPropsInfoData();
                //判断是否已经上架了
                if (fpiDA.IsOnSell)
                {
                    //获得道具所在箱子信息
                    FairStoreBoxEntityData boxEtyDA = fairMgr.GetFairCaseBoxData(fpiDA.caseBoxPos);
                    //判断是不是自己
                    if (boxEtyDA == ui.boxEtyDA)
                    {
                        //不用任何处理
                        return;
                    }
                    //取消布置道具
                    boxEtyDA.UnSetProps();
                    //移除
                    fsDA.emptyCaseBoxList.Remove(boxEtyDA.itemUI);
                }

                //判断箱子是否已经有道具
                if (ui.boxEtyDA.HasProps())
                {
                    //箱子道具取消上架
                    ui.boxEtyDA.fpiDA.OffShelves();
                    //取消布置道具
                    ui.boxEtyDA.UnSetProps();
                }
                //道具上架
                fpiDA.OnShelves(ui.boxEtyDA);
                //布置道具
                ui.boxEtyDA.SetProps(fpiDA);

                //添加空箱子列表
                if (!fsDA.emptyCaseBoxList.Contains(ui))
                {
                    // Before this point, the confirm handler returns early if the chosen prop
                    // already sits in this box. If the prop is on sale in another box, that box is
                    // cleared and dropped from the list, and any prop already in this box goes off
                    // shelves. Only then is the new prop shelved and set here.
                    fsDA.emptyCaseBoxList.Add(ui);
                }

                //发送道具更改通知
                EventData eData = new EventData("FAIR_CASE_PROPS_CHANGE");
                // After the event is sent, combos are recomputed for the store, the props list
                // closes, and OnBtnBackClickHandle clears the selection and resumes time.
                eData.SetParameter("fsDA", fsDA);
                eData.Send();
                eData.CleanUp();

                //道具变动工程
                fairMgr.RefreshPropsToPropsCombo(fsDA.storeIndex);

                //关闭道具UI
                BaseSingle<UIManager>.GetInstance().HideUI("FairPropsListUI");

                //关闭
                OnBtnBackClickHandle();
            });

        //隐藏选项条
        optionBar.gameObject.SetActive(false);
        //添加隐藏事件
        FairPropsListUI.OnHide.AddListener((EventData e2) => {
            //显示选项
            optionBar.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// 游戏事件计时器
    /// </summary>
    /// <param name="t"></param>
    void OnGameTimeRunnerHandle(float t)
    {
        //有方法，执行
        if (gameFun != null)
        {
            // Delegates in gameFun run in subscription order, so each tick runs RunningTimeFun and
            // then ActivityFun. Later, WaitToStopFair takes RunningTimeFun's place.
            gameFun();
        }
    }

    /// <summary>
    /// 运行中的时间方法
    /// </summary>
    void RunningTimeFun()
    {
        //增加时间
        int addTime = 300;
        // gtime is the current time of day, in seconds modulo one day of 86400. Real time builds
        // up in gamePassTime, and every 2 real seconds the clock jumps by 300 game seconds.
        int gtime = GameManager.GetInstance().GamePassTime % 86400;
        gamePassTime += Time.deltaTime;
        if (gamePassTime >= 2f)
        {
            gtime += addTime;
            // The final jump is trimmed to land exactly on fairOverTime. If gtime was 180 short of
            // it, gtime+300 overshoots by 120, so addTime becomes 300-120 = 180.
            if (gtime >= GameConst.fairOverTime)
            {
                //修正时间
                addTime -= (gtime - GameConst.fairOverTime);
                // Changing gameFun during its own invocation affects only the next tick, because
                // delegates are immutable. ActivityFun stays subscribed, so visitors keep updating
                // while the session waits.
                gameFun -= RunningTimeFun;
                gameFun += WaitToStopFair;
                //派发控制器禁用
                eventMgr.Send("FAIR_OVER");
            }
            GameManager.GetInstance().AddGameTime(addTime);
            // Subtracting 2 instead of resetting keeps the overflow, so 2.03 leaves 0.03. On every
            // frame after this, crowd time advances by (int)(addTime*deltaTime*2), about 10 at 60
            // frames per second, with fractions truncated.
            gamePassTime -= 2f;
        }

        //游客随机流逝时间
        fairMgr.AddStoreCrowdPassTime((int)(addTime * Time.deltaTime * 2f));
    }

    /// <summary>
    /// 等待直到游客离场
    /// </summary>
    void WaitToStopFair()
    {
        //游客队列中有游客
        if (storeUI.visitorMgr.visitorList.Count > 0 || storeUI.visitorMgr.busList.Count > 0)
        {
            // Polled each tick until both the visitor and bus lists are empty.
            return;
        }

        // With gameFun null, ticks do nothing and StartGameTimeRunning refuses to restart the
        // timer.
        gameFun = null;

        //刷新商店排名
        fairMgr.RefreshStoreRank();
        
        //过渡动画
        GameRunner.CurrMainRunner.StartCoroutine(PlayAniOutro());
    }

    /// <summary>
    /// 活动内容
    /// </summary>
    void ActivityFun()
    {
        //游客
        storeUI.Update();
    }
    #endregion

    /// <summary>
    /// 进入换交易会
    /// </summary>
    public void EnterFair()
    {
        //播放动画
        GameRunner.CurrMainRunner.StartCoroutine(PlayAniArrive());
    }

    /// <summary>
    /// 播放动画-到达
    /// </summary>
    IEnumerator PlayAniArrive()
    {
        GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("UI/ani_arrive"));
        obj.transform.Find("bg").Find("txt1").GetComponent<Text>().text = configMgr.gameTextDic["28_87"];
        // worldPositionStays is false, so the prefab keeps its local layout under the pop layer.
        obj.transform.SetParent(UITools.PopLayer, false);

        //增加时间
        BaseSingle<GameManager>.GetInstance().AddGameTime(GameConst.fairStartTime - (BaseSingle<GameManager>.GetInstance().GameTime % 86400));

        // The time added above is fairStartTime minus the time of day, which moves the clock to
        // the fair start. For example, 30000 against a start of 36000 adds 6000.
        // WaitForSecondsRealtime ignores Time.timeScale.
        yield return new WaitForSecondsRealtime(2);

        //销毁动画
        GameObject.Destroy(obj);

        ConversationUI.ShowConversationUI(null, 121);
        // The intro starts only once conversation 121 closes.
        ConversationUI.OnHide.AddListener((EventData e) =>
        {
            GameRunner.CurrMainRunner.StartCoroutine(PlayAniIntro());
        });
    }

    /// <summary>
    /// 交易会开始动画
    /// </summary>
    IEnumerator PlayAniIntro()
    {
        GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("UI/ani_intro"));
        obj.transform.SetParent(UITools.PopLayer, false);

        RectTransform txtCon = UIUtility.GetComponentByChild<RectTransform>(obj.transform, "txt");
        List<FairStoreEntityData> storeList = fairMgr.storeList;
        for (int i=0; i<4; i++)
        {
            // Assumes at least four stores. Entries 0 to 3 fill txt_1 to txt_4 with opponent
            // names.
            UIUtility.GetComponentByChild<Text>(txtCon, "txt_" + (i + 1)).text = storeList[i].oppVO.name;
        }

        RectTransform txtBg = obj.transform.Find("endbg") as RectTransform;
        txtBg.Find("t1").GetComponent<Text>().text = configMgr.gameTextDic["28_83"];
        txtBg.Find("t2").GetComponent<Text>().text = configMgr.gameTextDic["28_84"];
        txtBg.Find("t3").GetComponent<Text>().text = configMgr.gameTextDic["28_85"];
        txtBg.Find("t4").GetComponent<Text>().text = configMgr.gameTextDic["28_86"];

        yield return new WaitForSecondsRealtime(10);

        //销毁动画
        GameObject.Destroy(obj);

        //开始交易会
        StartFair();

        //如果没有新手时
        if(!BaseSingle<NoviceManager>.GetInstance().IsDoneNovice(175))
        {
            // Runs only when novice step 175 is not done. The rules popup sends PAUSE_GAME, which
            // the listeners that StartFair has just added turn into a timer stop.
            yield return new WaitForSecondsRealtime(2);
            ShowFairRuleUI.ShowShowFairRuleUI();
        }
    }

    /// <summary>
    /// 交易会结束动画
    /// </summary>
    IEnumerator PlayAniOutro()
    {
        //移除事件
        RemoveListener();
        //防止重复执行
        gameFun = null;
        // Listeners were removed and gameFun cleared just above, so the session cannot re-enter
        // this outro or react to input while it plays.
        GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("UI/ani_outro"));
        obj.transform.Find("bg").Find("t1").GetComponent<Text>().text = configMgr.gameTextDic["28_88"];
        obj.transform.Find("bg").Find("t2").GetComponent<Text>().text = configMgr.gameTextDic["28_89"];
        obj.transform.Find("bg").Find("t3").GetComponent<Text>().text = configMgr.gameTextDic["28_90"];
        obj.transform.Find("bg").Find("t4").GetComponent<Text>().text = configMgr.gameTextDic["28_91"];
        obj.transform.SetParent(UITools.PopLayer, false);

        yield return new WaitForSecondsRealtime(3);

        //销毁动画
        GameObject.Destroy(obj);

        // StopFair runs only after conversation 122 closes.
        ConversationUI.ShowConversationUI(null, 122);
        ConversationUI.OnHide.AddListener((EventData eda2) => {
            //停止交易会
            StopFair();
        });
    }

    /// <summary>
    /// 开始交易会
    /// </summary>
    void StartFair()
    {
        //添加游戏计时事件
        gameFun += RunningTimeFun;
        //添加活动事件
        gameFun += ActivityFun;
        //开始时间
        StartGameTimeRunning();
        
        //启动内部UI
        storeUI.StartFair();
        //添加侦听
        AddListener();
    }

    /// <summary>
    /// 停止交易会
    /// </summary>
    void StopFair()
    {
        //停止时间
        StopGameTimeRunning();
        storeUI.StopFair();

        FairChartUI.ShowRankPanel();
        //添加隐藏监听
        FairChartUI.OnHide.AddListener((EventData e) => {
            //移除事件
            FairChartUI.OnHide.RemoveAllListener();
            //对话
            int talkID = 0;
            // Store 0's final sales rank picks the closing conversation: rank 1 gives 123, 2 gives
            // 124, 3 gives 125, and any other rank gives 126.
            switch (fairMgr.GetFairStoreData(0).sellRank)
            {
                case 1:
                    talkID = 123;
                    break;
                case 2:
                    talkID = 124;
                    break;
                case 3:
                    talkID = 125;
                    break;
                default:
                    talkID = 126;
                    break;
            }
            ConversationUI.ShowConversationUI(null, talkID);
            ConversationUI.OnHide.AddListener((EventData eda2) => {
            
                ShowFairResultUI.ShowShowFairResultUI();
                //交易会结果列表隐藏
                ShowFairResultUI.OnComplete.AddListener((EventData e2) => {
                    //移除通知
                    ShowFairResultUI.OnComplete.RemoveAllListener();
                    //隐藏
                    BaseSingle<UIManager>.GetInstance().HideUI("ShowFairResultUI");

                    //发出通知
                    if (onCompleteDispatcher != null)
                    {
                        // Completion is signalled with null data, after the result UI has hidden.
                        onCompleteDispatcher.Dispatcher(null);
                    }
                });
            });
        });

        
    }
}
