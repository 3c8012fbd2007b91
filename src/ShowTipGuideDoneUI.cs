/*
 * Plays the completion screen for a finished guide step. It pauses the game, waits for the guide
 * panel to leave, reveals the step's content lines one by one, and grants every reward listed in
 * the GuideVO while showing the amounts. On confirm it plays an exit animation, hides itself and
 * notifies OnComplete listeners. The static ShowShowTipGuideDoneUI is the entry point and reaches
 * the live panel through the static Instance set in InitUI. All delays use WaitForSecondsRealtime,
 * so they run regardless of Time.timeScale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class ShowTipGuideDoneUI : BaseCustomUI
{
    private static ShowTipGuideDoneUI Instance;
    public const string UIName = "ShowTipGuideDoneUI";

    /// <summary>
    /// Shows the panel through UIManager on the black-screen layer before rendering. Instance is
    /// assigned only in InitUI, so InitUI must have run by then or the call on Instance throws a
    /// NullReferenceException.
    /// </summary>
    public static void ShowShowTipGuideDoneUI(GuideVO gVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        Instance.RenderPanel(gVO);
    }
    private static EventDispatcher<EventData> onCompleteDispatcher;
    /// <summary>
    /// Created lazily on first access. OverPanel dispatches only when some caller has touched this
    /// property, so with no listeners nothing is created or sent.
    /// </summary>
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

    private Text txt_title;
    private RectTransform panel;
    private Button btn;
    private Text txt_next;

    private RectTransform itemCon;
    private Text txt_desc;

    private RectTransform rewardCon;
    private Text txt_costCash;
    private Text txt_costCoin;


    private Animator animator;
    private Text txt_case;

    private List<ShowTipGuideDoneItemUI> itemList;

    public ShowTipGuideDoneUI(GameObject _assets) : base(_assets)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();

        panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();

        btn = panel.GetComponentByChild<Button>("btn");
        txt_next = panel.GetComponentByChild<Text>("txt_next");

        itemCon = panel.GetComponentByChild<RectTransform>("itemCon");
        txt_desc = panel.GetComponentByChild<Text>("txt_desc");

        rewardCon = panel.GetComponentByChild<RectTransform>("rewardCon");
        txt_costCash = rewardCon.GetComponentByChild<Text>("txt_costCash");
        txt_costCoin = rewardCon.GetComponentByChild<Text>("txt_costCoin");

        animator = panel.GetComponent<Animator>();
        txt_case = panel.GetComponentByChild<Text>("txt_case");


        itemList = new List<ShowTipGuideDoneItemUI>();
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["20_100"];
        txt_next.text = configMgr.gameTextDic["c_42"];
        txt_desc.text = configMgr.gameTextDic["20_101"];

    }

    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();


        // Each show sends PAUSE_GAME carrying this panel, matched by the PLAY_GAME that HideUI
        // sends.
        EventData eventData = new EventData("PAUSE_GAME");
        eventData.SetParameter("ui", this);
        eventData.Send();
        eventData.CleanUp();

        // This coroutine hides the panel at once and reactivates it only after the guide panel's
        // exit animation has had its time.
        GameRunner.CurrMainRunner.StartCoroutine(WaitToShowPanel());
    }
    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();

        EventData eventData = new EventData("PLAY_GAME");
        eventData.SetParameter("ui", this);
        eventData.Send();
        eventData.CleanUp();
    }

    protected override void AddListener()
    {
        // Removing first keeps a repeated ShowUI from registering the click handler twice.
        RemoveListener();

        btn.onClick.AddListener(OnBtnConfirmClickHandle);
    }
    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle()
    {
        GameRunner.CurrMainRunner.StartCoroutine(OverPanel());
    }


    /// <summary>
    /// 等引导面板退出后再显示
    /// </summary>
    /// <returns></returns>
    private IEnumerator WaitToShowPanel()
    {
        // The part before the first yield runs synchronously inside StartCoroutine, so the panel
        // is already hidden when ShowUI returns.
        this.gameObject.SetActive(false);
        (BaseSingle<UIManager>.GetInstance().GetUIByName("GuideUI") as GuideUI).SetAnimation("ani_guidePanelOut");
        // The 1.2 second wait gives ani_guidePanelOut time to play before GuideUI is hidden.
        yield return new WaitForSecondsRealtime(1.2f);
        BaseSingle<UIManager>.GetInstance().HideUI("GuideUI");

        this.gameObject.SetActive(true);
    }

    private void RenderPanel(GuideVO gVO)
    {
        // Every section starts hidden and the intro controller is assigned, so each showing
        // replays the reveal from a blank state even when the panel is reused.
        panel.gameObject.SetActive(false);
        animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/ShowTipGuideDoneUI_1");

        txt_desc.gameObject.SetActive(false);
        rewardCon.gameObject.SetActive(false);

        itemCon.gameObject.SetActive(false);

        txt_next.gameObject.SetActive(false);
        btn.gameObject.SetActive(false);

        txt_case.gameObject.SetActive(false);

        // Only the texts are cleared here; AddGuideReward fills them again for the currencies this
        // guide actually grants.
        txt_costCoin.text = "";
        txt_costCash.text = "";

        // Pooled lines from an earlier guide are hidden, and RunningPanel shows again only as many
        // as this guide needs.
        foreach (var item in itemList)
        {
            item.HideUI();
        }

        GameRunner.CurrMainRunner.StartCoroutine(RunningPanel(gVO));
    }
    private IEnumerator RunningPanel(GuideVO gVO)
    {
        yield return new WaitForSecondsRealtime(0.5f);
        panel.gameObject.SetActive(true);

        yield return new WaitForSecondsRealtime(0.5f);
        itemCon.gameObject.SetActive(true);
        Dictionary<int, string> content = gVO.content;
        int index = 0;
        foreach (var item in content.Keys)
        {
            ShowTipGuideDoneItemUI gDoneItemUI;
            // Lines are pooled: positions below itemList.Count reuse an existing entry, and later
            // positions create and append a new one. With three existing lines and five content
            // entries, three are reused and two are created.
            if (index >= itemList.Count)
            {
                gDoneItemUI = ShowTipGuideDoneItemUI.GetNewEntity();
                gDoneItemUI.SetParent(itemCon);
                itemList.Add(gDoneItemUI);
            }
            else
            {
                gDoneItemUI = itemList[index];
            }
            gDoneItemUI.ShowUI();
            gDoneItemUI.txt_content.text = content[item];

            index++;
            // Each line appears half a second after the previous one.
            yield return new WaitForSecondsRealtime(0.5f); ;
        }
        //奖励
        txt_desc.gameObject.SetActive(true);
        rewardCon.gameObject.SetActive(true);
        // Yielding the nested enumerator makes this coroutine wait until every reward is granted,
        // so the confirm button appears only after that and the panel cannot be closed midway.
        yield return AddGuideReward(gVO);


        txt_next.gameObject.SetActive(true);
        btn.gameObject.SetActive(true);
    }


    private IEnumerator AddGuideReward(GuideVO gVO)
    {
        GameManager gameMgr = BaseSingle<GameManager>.GetInstance();
        List<string> reward = gVO.reward;
        string rewardCase = "";
        foreach (string item in reward)
        {
            // Each reward is a comma-separated string: the first field selects the kind and the
            // second holds the amount or id. int.Parse throws on text that is not a number, and a
            // kind with no matching case is skipped.
            string[] rwItems = item.Split(',');
            switch (rwItems[0])
            {
                // Kind 1: "1,500" adds 500 of StoreCurrencyType.金钱 and shows 500. If two such
                // entries appear, both amounts are added but the label shows only the last one.
                case "1":
                    int value1 = int.Parse(rwItems[1]);
                    gameMgr.AddStoreCurrency(StoreCurrencyType.金钱, value1);
                    txt_costCash.text = "" + value1;
                    txt_costCash.gameObject.SetActive(true);
                    yield return new WaitForSecondsRealtime(0.5f);
                    break;
                case "2":
                    int value2 = int.Parse(rwItems[1]);
                    gameMgr.AddStoreCurrency(StoreCurrencyType.铜钱, value2);
                    txt_costCoin.text = "" + value2;
                    txt_costCoin.gameObject.SetActive(true);
                    yield return new WaitForSecondsRealtime(0.5f);
                    break;
                case "3":
                    // Kind 3 packs id and count as id_count, so "3,101_2" grants two of case 101
                    // and appends the line ColorName×2 to the summary shown after the loop.
                    string[] iRW = rwItems[1].Split('_');
                    int cid = int.Parse(iRW[0]);
                    int cnum = int.Parse(iRW[1]);
                    StoreCaseInfoData sciData = BaseSingle<GameManager>.GetInstance().GetStoreCaseInfoData(cid);

                    rewardCase += sciData.caseVO.ColorName + "×" + cnum + "\n";
                    BaseSingle<MyStoreManager>.GetInstance().AddStoreCase(sciData, cnum);
                    break;
                case "4":
                    int sceneID = int.Parse(rwItems[1]);
                    // The scene is recorded as open immediately, but the new-scene popup is queued
                    // as a buffered function. Its listener removes all ShowNewSceneUI.OnComplete
                    // listeners and then calls fun, the callback the buffer hands in.
                    gameMgr.OpenSceneList.Add(sceneID);

                    // 打开新楼层
                    new GameFunctionBufferEventData()
                    {
                        buffFun = fun =>
                        {
                            ShowNewSceneUI.ShowShowNewSceneUI(BaseSingle<ConfigManager>.GetInstance().GetSceneVO(sceneID));
                            ShowNewSceneUI.OnComplete.AddListener((EventData e1) =>
                            {
                                ShowNewSceneUI.OnComplete.RemoveAllListener();
                                fun();
                            });
                        },

                        buffName = "ShowTipGuideDoneManager line:197",
                    }.Send();
                    if (sceneID == 12)
                        gameMgr.AddGamePrefs("newScene_" + sceneID, 0);

                    break;
                case "5":
                    // Kinds 5, 6 and 8 unlock a game function and store a pref keyed by the enum
                    // name plus _new. Kinds 6 and 8 also queue a REFRESH_GAME_FUNCTION event
                    // through the same buffer.
                    gameMgr.AddGameFunction(GameFunctionType.经理室);
                    gameMgr.AddGamePrefs(GameFunctionType.经理室 + "_new", 0);


                    break;
                case "6":
                    gameMgr.AddGameFunction(GameFunctionType.外出);
                    gameMgr.AddGamePrefs(GameFunctionType.外出 + "_new", 0);

                    new GameFunctionBufferEventData()
                    {
                        buffFun = fun=> {
                            BaseSingle<EventManager>.GetInstance().Send("REFRESH_GAME_FUNCTION");
                            fun();
                        },

                        buffName = "ShowTipGuideDoneManager line:222",
                    }.Send();

                    break;
                case "8":
                    gameMgr.AddGameFunction(GameFunctionType.楼层);
                    gameMgr.AddGamePrefs(GameFunctionType.楼层 + "_new", 0);

                    new GameFunctionBufferEventData()
                    {
                        buffFun = fun => {
                            BaseSingle<EventManager>.GetInstance().Send("REFRESH_GAME_FUNCTION");
                            fun();
                        },

                        buffName = "ShowTipGuideDoneManager line:232",
                    }.Send();

                    break;
                case "9":
                    BaseSingle<SceneManager>.GetInstance().AddSceneNpc(int.Parse(rwItems[1]));
                    break;
                case "11":
                    int sellCaseID = int.Parse(rwItems[1]);
                    gameMgr.AddNewSellCase(sellCaseID);

                    break;
                case "12":
                    int supplyID = int.Parse(rwItems[1]);
                    gameMgr.OpenNewSupplier(supplyID);

                    break;
            }
        }

        // The case summary appears only when kind 3 rewards were granted, and its rect is resized
        // to the text's preferred size so all lines fit.
        if (rewardCase != "")
        {
            txt_case.gameObject.SetActive(true);
            txt_case.text = rewardCase;
            Vector2 vSizeDelta = txt_case.rectTransform.sizeDelta;
            vSizeDelta.x = txt_case.preferredWidth;
            vSizeDelta.y = txt_case.preferredHeight;
            txt_case.rectTransform.sizeDelta = vSizeDelta;
        }
    }



    private IEnumerator OverPanel()
    {
        // The summary is hidden and the outro controller is assigned. After one real-time second
        // the panel is hidden through UIManager, and then OnComplete is dispatched with null data.
        txt_case.gameObject.SetActive(false);
        animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>("Anima/ShowTipGuideDoneUI_2");
        yield return new WaitForSecondsRealtime(1);

        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }
}
