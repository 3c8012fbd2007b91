/*
 * Shows a street scene as a row of NPC head cards, chosen by the scene type and the game mode,
 * plus an optional story button. ShowStreetUI opens the panel through UIManager and then fills it
 * through the static Instance, which InitUI sets. Clicking a card selects it and opens the
 * matching dialog, tracked in currUI. Another click on that card, a tap on empty screen or a new
 * selection closes the dialog. NPC arrivals and departures come in as events, and npcChnageRunner
 * animates them frame by frame through removeNpcDic and addNpcDic until both are empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StreetUI: BaseCustomUI {
    /// <summary>
    /// Assigned at the end of InitUI; ShowStreetUI reads it to render the panel after UIManager
    /// shows it.
    /// </summary>
    private static StreetUI Instance;
    public const string UIName = "StreetUI";

    private Button btn_out;
    private RectTransform npcCon;
    private Text txt_title;
    private Button btn_story;
    private Image img_story;

    /// <summary>
    /// Cards currently in the row. A card's index times 140 is its target x, and RefreshUIPosIndex
    /// passes the index to the dialog arrow.
    /// </summary>
    private List<NpcHeadItemUI> npcItemList;

    /// <summary>
    /// Card whose dialog is open, or null; set through SetSelectItem, except that
    /// OnHideStreetPanelHandle clears it directly.
    /// </summary>
    private NpcHeadItemUI selectItem;

    /// <summary>
    /// Per-frame loop for RunnerHandle, started in AddListener and stopped in RemoveListener.
    /// </summary>
    private GameRunner runner;

    /// <summary>
    /// Cards leaving the row, each mapped to its slide speed in units per second, a random integer
    /// from 150 to 299; they slide left until past x -150 and are then cleaned up.
    /// </summary>
    private Dictionary<NpcHeadItemUI, float> removeNpcDic;
    /// <summary>
    /// Cards still sliding toward their slot, each mapped to its speed; an entry is removed once
    /// its card reaches the exact target x.
    /// </summary>
    private Dictionary<NpcHeadItemUI, float> addNpcDic;
    private GameRunner npcChnageRunner;

    /// <summary>
    /// Dialog announced by SHOW_STREET_PANEL; it is hidden when another dialog opens, when the
    /// selection changes and when this panel hides.
    /// </summary>
    private BaseUI currUI;
    private SceneVO sceneVO;

    /// <summary>
    /// Instance is read after ShowUI returns, so it must already have been set by InitUI by then.
    /// </summary>
    public static void ShowStreetUI(SceneVO sVO) {
        UIManager.GetInstance().ShowUI(UIName);
        Instance.RenderPanel(sVO);
    }

    public StreetUI(GameObject _assets) : base(_assets) { }

    /// <summary>
    /// Finds the child controls and creates the lists, maps and both runners; the runners are
    /// started later by AddListener and by the NPC events.
    /// </summary>
    protected override void InitUI() {
        base.InitUI();

        btn_out = GetComponentByChild<Button>("btn_out");
        npcCon = GetComponentByChild<RectTransform>("npcCon");
        txt_title = GetComponentByChild<Text>("txt_title");
        btn_story = GetComponentByChild<Button>("btn_story");
        img_story = btn_story.transform.Find("img_icon").GetComponent<Image>();

        this.npcItemList = new List<NpcHeadItemUI>();

        this.runner = new GameRunner(this.RunnerHandle, 0f, 0f);

        this.removeNpcDic = new Dictionary<NpcHeadItemUI, float>();
        this.addNpcDic = new Dictionary<NpcHeadItemUI, float>();
        this.npcChnageRunner = new GameRunner(this.OnNpcChangeRunnerHandle, 0f, 0f);

        Instance = this;
    }

    protected override void RenderUIText() {
        btn_story.transform.Find("txt_nickname").GetComponent<Text>().text = configMgr.gameTextDic["c_101"];
    }

    /// <summary>
    /// Rebuilds the row for a scene. CleanNPC runs first so card indexes restart at zero. Scene
    /// type 2 adds out clerks, type 3 adds suppliers (story or free by game mode), type 4 adds case
    /// suppliers, and any other type adds none. Scene NPCs are then appended, and the story button
    /// is placed last because its height depends on whether any card exists.
    /// </summary>
    private void RenderPanel(SceneVO _sVO) {
        this.sceneVO = _sVO;
        this.txt_title.text = this.sceneVO.name;

        this.CleanNPC();

        switch (this.sceneVO.type) {
            case 2:
                this.RenderOutClerk();
                break;
            case 3:
                if (GameManager.GetInstance().GameMode == GameModeType.StoryMode) {
                    this.RenderStorySupplier();
                } else {
                    this.RenderFreeSupplier();
                }
                break;
            case 4:
                this.RenderCaseSupplier();
                break;
        }

        this.RenderSceneNpc();
        this.CheckStoryState();
    }

    public override void ShowUI() {
        base.ShowUI();

        this.AddListener();
    }

    /// <summary>
    /// Departing cards are no longer in npcItemList, so CleanNPC cannot recycle them; while a slide
    /// is running they are cleaned up here, and both maps are emptied before the runner stops.
    /// </summary>
    public override void HideUI() {
        base.HideUI();

        this.RemoveListener();
        this.CleanNPC();
        if (this.npcChnageRunner.IsRunning) {
            foreach (var item in this.removeNpcDic.Keys) {
                item.CleanUp();
            }
            this.removeNpcDic.Clear();
            this.addNpcDic.Clear();
            this.npcChnageRunner.Stop();
        }


        // CleanNPC only closes currUI when a card is selected, so this step hides a dialog that is
        // still open with no selection.
        if (this.currUI != null) {
            this.currUI.HideUI();
            this.currUI = null;
        }
    }

    /// <summary>
    /// RemoveListener runs first so that showing the panel again does not register the same
    /// handlers twice.
    /// </summary>
    protected override void AddListener() {
        this.RemoveListener();
        this.btn_out.onClick.AddListener(this.OnBtnOutClickHandle);

        this.runner.Start();

        eventMgr.AddListener("ADD_STREET_NPC", this.OnAddNpcHandle);
        eventMgr.AddListener("REMOVE_STREET_NPC", this.OnRemoveNpcHandle);
        eventMgr.AddListener("STORY_StATE_UPDATE", this.OnStoryStateUpdateHandle);

        eventMgr.AddListener("SHOW_STREET_PANEL", this.OnShowStreetPanelHandle);
        eventMgr.AddListener("HIDE_STREET_PANEL", this.OnHideStreetPanelHandle);
    }

    /// <summary>
    /// Also drops REFRESH_MARKET_TIPS, which only the supplier render methods add, and clears every
    /// story-button handler; CheckStoryState adds one back when it shows the button.
    /// </summary>
    protected override void RemoveListener() {
        this.btn_out.onClick.RemoveListener(this.OnBtnOutClickHandle);
        this.btn_story.onClick.RemoveAllListeners();

        this.runner.Stop();

        eventMgr.RemoveListener("ADD_STREET_NPC", this.OnAddNpcHandle);
        eventMgr.RemoveListener("REMOVE_STREET_NPC", this.OnRemoveNpcHandle);
        eventMgr.RemoveListener("REFRESH_MARKET_TIPS", this.OnRefreshMarketTipsHandle);
        eventMgr.RemoveListener("STORY_StATE_UPDATE", this.OnStoryStateUpdateHandle);

        eventMgr.RemoveListener("SHOW_STREET_PANEL", this.OnShowStreetPanelHandle);
        eventMgr.RemoveListener("HIDE_STREET_PANEL", this.OnHideStreetPanelHandle);
    }

    /// <summary>
    /// Hides the previous dialog, adopts the new one from the event, and points its arrow at the
    /// selected card.
    /// </summary>
    private void OnShowStreetPanelHandle(EventData e) {
        this.CloseCurrUI();
        this.currUI = e.GetParameter<BaseUI>("ui");
        this.RefreshUIPosIndex();
    }

    /// <summary>
    /// The dialog is forgotten only if it is the current one, so a hide arriving from a replaced
    /// dialog leaves the newer one alone. The card is unselected without calling CloseCurrUI
    /// because that dialog is already hiding.
    /// </summary>
    private void OnHideStreetPanelHandle(EventData e) {
        if (e.GetParameter<BaseUI>("ui") == this.currUI) {
            this.currUI = null;
            this.selectItem = null;
        }
    }

    /// <summary>
    /// Data already shown by a card (compared with ==) is ignored. Otherwise the selection is
    /// cleared and a card is added at x 800, to the right of the row. Every card is then queued to
    /// slide to index*140, so the existing cards reflow too. For example, with three cards already
    /// shown, the new card gets index 3 and slides from 800 to 420.
    /// </summary>
    private void OnAddNpcHandle(EventData e) {
        var da = e.GetParameter<BaseVO>("npcDA");
        foreach (var item in this.npcItemList) {
            if (da == item.data) {
                return;
            }
        }
        this.SetSelectItem( null);

        var ui = NpcHeadItemUI.GetNewEntity();
        ui.SetData(da);
        ui.SetParent(this.npcCon);
        ui.OnClick.AddListener(this.OnNPCClickHandle);
        this.npcItemList.Add(ui);
        (ui.transfrom as RectTransform).anchoredPosition = new Vector2(800, 0);

        // The map is rebuilt rather than merged, so a card that is already sliding gets a fresh
        // random speed and continues from its current x.
        this.addNpcDic.Clear();
        for (int i = this.npcItemList.Count - 1; i >= 0; i--) {
            this.addNpcDic.Add(this.npcItemList[i], UnityEngine.Random.Range(150, 300));
        }

        this.RefreshUIPosIndex();
        this.npcChnageRunner.Start();
    }

    /// <summary>
    /// Moves the matching card from the row into removeNpcDic so it slides out to the left, and
    /// requeues the remaining cards to close the gap. The break after List.Remove stops the foreach
    /// before it advances over the modified list.
    /// </summary>
    private void OnRemoveNpcHandle(EventData e) {
        var da = e.GetParameter<BaseVO>("npcDA");
        foreach (var item in this.npcItemList) {
            if (item.data == da) {
                // Unselecting first closes the dialog while this card is still the selected one.
                if (item == this.selectItem) {
                    this.SetSelectItem(null);
                }
                this.npcItemList.Remove(item);
                this.removeNpcDic.Add(item, UnityEngine.Random.Range(150, 300));

                item.OnClick.RemoveListener(this.OnNPCClickHandle);
                item.HideTalk();

                this.addNpcDic.Clear();
                for (int i = this.npcItemList.Count - 1; i >= 0; i--) {
                    this.addNpcDic.Add(this.npcItemList[i], UnityEngine.Random.Range(150, 300));
                }
                this.RefreshUIPosIndex();
                this.npcChnageRunner.Start();

                break;
            }
        }
    }

    /// <summary>
    /// True when any card in the row holds da, compared with ==.
    /// </summary>
    private bool HasNpc(BaseVO da) {
        foreach (var item in this.npcItemList) {
            if (item.data == da) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// One animation step per tick, using unscaled time so cards keep moving when timeScale is 0.
    /// Departing cards move left by speed*dt. Arriving cards move toward index*140 from either side
    /// and are clamped so they land exactly on it, which lets the == test finish them. For example,
    /// at speed 200 with dt 0.02 a card goes from x 410 to 414, then 418, then 422, which is
    /// clamped to 420.
    /// </summary>
    private void OnNpcChangeRunnerHandle(float t) {
        if (this.removeNpcDic.Count>0) {
            // The keys are copied to a list because entries are removed from the dictionary inside
            // the loop.
            var list = new List<NpcHeadItemUI>(this.removeNpcDic.Keys);
            for (int i = list.Count - 1; i >= 0; i--) {
                var ui = list[i];
                var v2 = ui.transfrom.anchoredPosition;
                v2.x -= Time.unscaledDeltaTime * this.removeNpcDic[ui];
                if (v2.x < -150) {
                    this.removeNpcDic.Remove(ui);
                    ui.CleanUp();
                    list.Remove(ui);
                } else {
                    ui.transfrom.anchoredPosition = v2;
                }
            }
        }

        if (this.addNpcDic.Count > 0) {
            var list = new List<NpcHeadItemUI>(this.addNpcDic.Keys);
            for (int i = list.Count - 1; i >= 0; i--) {
                var ui = list[i];
                var v2 = ui.transfrom.anchoredPosition;
                // The target is recomputed on every tick, so a card heads for its new slot if the
                // row changes while it slides.
                var targetX = this.npcItemList.IndexOf(ui) * 140;
                if (v2.x < targetX) {
                    v2.x += Time.unscaledDeltaTime * this.addNpcDic[ui];
                    if (v2.x> targetX) {
                        v2.x = targetX;
                    }
                } else {
                    v2.x -= Time.unscaledDeltaTime * this.addNpcDic[ui];
                    if (v2.x < targetX) {
                        v2.x = targetX;
                    }
                }
                ui.transfrom.anchoredPosition = v2;
                if (v2.x == targetX) {
                    this.addNpcDic.Remove(ui);
                    list.Remove(ui);
                    // Adds the click handler once the card arrives, removing any earlier copy so
                    // it is registered only once.
                    ui.OnClick.RemoveListener(this.OnNPCClickHandle);
                    ui.OnClick.AddListener(this.OnNPCClickHandle);
                }
            }
        }

        // The runner stops itself once both maps are empty; the next add or remove event starts it
        // again.
        if (this.removeNpcDic.Count ==0 && this.addNpcDic.Count == 0) {
            this.npcChnageRunner.Stop();
        }
    }

    /// <summary>
    /// Unselects when a touch begins at a point the EventSystem reports as not over any UI object.
    /// Only the first touch is read, so mouse clicks are not handled here.
    /// </summary>
    private void RunnerHandle(float t) {
        if (this.selectItem != null) {
            if (Input.touchCount > 0) {
                if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId)) {
                    if (Input.GetTouch(0).phase == TouchPhase.Began) {
                        this.SetSelectItem(null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends ENTER_SCENE with the name City, then hides this panel, which also runs HideUI's
    /// cleanup.
    /// </summary>
    private void OnBtnOutClickHandle() {
        UITools.PlayBtnClickSFX();

        EventData ed = new EventData("ENTER_SCENE");
        ed.SetParameter("name", "City");
        ed.Send();

        UIManager.GetInstance().HideUI(UIName);
    }

    #region story
    /// <summary>
    /// Adds a card for each open supplier located in this scene that is not in NewsManager's
    /// Get停供供应商 list. IsNew marks the card and is then cleared, so that mark appears on one visit
    /// only; otherwise a non-empty NewList marks the card on every visit. The red-dot count comes
    /// from GetCanSignPropsCount.
    /// </summary>
    private void RenderStorySupplier() {
        var sDic = GameManager.GetInstance().GetSupplierDic();
        NpcHeadItemUI npc;
        var xjList = NewsManager.GetInstance().Get停供供应商();
        foreach (var item in sDic.Values) {
            if (item.sVO.location == this.sceneVO.id) {
                if (item.IsOpen && !xjList.Contains(item.id)) {
                    npc = NpcHeadItemUI.GetNewEntity();
                    npc.SetData(item.sVO);
                    npc.SetParent(this.npcCon);
                    npc.OnClick.AddListener(this.OnNPCClickHandle);
                    this.npcItemList.Add(npc);

                    if (item.IsNew) {
                        npc.SetNew();
                        item.IsNew = false;
                    } else {
                        if (item.NewList.Count > 0) {
                            npc.SetNew();
                        }
                    }
                    npc.SetRedDotNum(item.GetCanSignPropsCount());
                }
            }
        }
        // Lays the cards out from the left, for example placing the third card at x 280.
        for (int i = 0; i < this.npcItemList.Count; i++) {
            this.npcItemList[i].transfrom.anchoredPosition = new Vector2(i * 140, 0);
        }

        // Registered only for supplier scenes, which keeps the red dots current while the panel is
        // open; RemoveListener drops it.
        eventMgr.AddListener("REFRESH_MARKET_TIPS", this.OnRefreshMarketTipsHandle);
    }
    #endregion

    #region free
    /// <summary>
    /// Free mode lists every open supplier that is not on NewsManager's list, whatever its
    /// location. No red-dot count is set here; OnRefreshMarketTipsHandle sets it when that event
    /// arrives.
    /// </summary>
    private void RenderFreeSupplier() {
        var sDic = GameManager.GetInstance().GetSupplierDic();
        NpcHeadItemUI npc;
        var xjList = NewsManager.GetInstance().Get停供供应商();
        foreach (var item in sDic.Values) {
            if (item.IsOpen && !xjList.Contains(item.id)) {
                npc = NpcHeadItemUI.GetNewEntity();
                npc.SetData(item.sVO);
                npc.SetParent(this.npcCon);
                npc.OnClick.AddListener(this.OnNPCClickHandle);
                this.npcItemList.Add(npc);

                if (item.IsNew) {
                    npc.SetNew();
                    item.IsNew = false;
                }
            }
        }
        for (int i = 0; i < this.npcItemList.Count; i++) {
            this.npcItemList[i].transfrom.anchoredPosition = new Vector2(i * 140, 0);
        }

        eventMgr.AddListener("REFRESH_MARKET_TIPS", this.OnRefreshMarketTipsHandle);
    }

    /// <summary>
    /// Updates each supplier card's red-dot count from the current supplier data; cards holding
    /// other data types are skipped.
    /// </summary>
    private void OnRefreshMarketTipsHandle(EventData e) {
        var gm = GameManager.GetInstance();
        foreach (var item in this.npcItemList) {
            if (item.data is SupplierVO) {
                var vo = item.data as SupplierVO;
                var data = gm.GetSupplier(vo.id);
                item.SetRedDotNum(data.GetCanSignPropsCount());
            }
        }
    }
    #endregion

    #region sceneNpc

    /// <summary>
    /// Appends the scene NPCs configured for this scene whose condition is -1 or that SceneManager
    /// reports as present, then lays out the whole row again, including the cards added before.
    /// </summary>
    private void RenderSceneNpc() {
        var sm = SceneManager.GetInstance();
        var list = ConfigManager.GetInstance().GetSceneNpcWithScene(this.sceneVO.id);
        if (list != null && list.Count > 0) {
            NpcHeadItemUI npc;
            foreach (SceneNpcVO vo in list) {
                // The limit of 4 counts the cards the scene-type render already added, so a row
                // already holding 4 or more gets no scene NPCs.
                if (this.npcItemList.Count >= 4) {
                    break;
                }
                if (vo.condition == -1 || sm.HasSceneNpc(vo.id)) {
                    npc = NpcHeadItemUI.GetNewEntity();
                    npc.SetData(vo);
                    npc.SetParent(this.npcCon);
                    npc.OnClick.AddListener(this.OnNPCClickHandle);
                    this.npcItemList.Add(npc);

                    if (sm.SceneNpcIsNew(vo.id)) {
                        npc.SetNew();
                    }
                }
            }
        }

        for (int i = 0; i < this.npcItemList.Count; i++) {
            this.npcItemList[i].transfrom.anchoredPosition = new Vector2(i * 140, 0);
        }
    }
    #endregion

    #region caseSupplier
    /// <summary>
    /// Adds one card per case supplier, with no filter and no cap, and marks those whose
    /// newCaseList is non-empty.
    /// </summary>
    private void RenderCaseSupplier() {
        var dic = GameManager.GetInstance().GetCaseSupplierDic();
        NpcHeadItemUI npc;
        foreach (var item in dic.Values) {
            npc = NpcHeadItemUI.GetNewEntity();
            npc.SetData(item.csVO);
            npc.SetParent(this.npcCon);
            npc.OnClick.AddListener(this.OnNPCClickHandle);
            this.npcItemList.Add(npc);

            if (item.newCaseList.Count>0) {
                npc.SetNew();
            }
        }
        for (int i = 0; i < this.npcItemList.Count; i++) {
            this.npcItemList[i].transfrom.anchoredPosition = new Vector2(i * 140, 0);
        }
    }
    #endregion

    #region out
    /// <summary>
    /// Picks up to 4 distinct clerks at random; each pick is removed from the candidate list, so no
    /// clerk repeats. Each card gets the line from text 25_36 with [day] replaced by the clerk's
    /// dictionary value minus the current day. For example, a value of 12 on day 9 gives 3.
    /// </summary>
    private void RenderOutClerk() {
        var cm = ConfigManager.GetInstance();
        var outDic = GameManager.GetInstance().OutClerkDic;
        var outList = new List<ClerkData>(outDic.Keys);

        // With no clerks the count is 0 and the loop never runs, so Random.Range is never called
        // on an empty list.
        var count = Mathf.Min(outList.Count, 4);
        ClerkData cData;
        NpcHeadItemUI npc;
        while (count>0) {
            cData = outList[UnityEngine.Random.Range(0, outList.Count)];
            outList.Remove(cData);

            npc = NpcHeadItemUI.GetNewEntity();
            npc.SetData(cData);
            npc.SetParent(this.npcCon);
            npc.OnClick.AddListener(this.OnNPCClickHandle);
            this.npcItemList.Add(npc);

            if (cData.isNew) {
                cData.isNew = false;
                npc.SetNew();
            }
            var word = cm.gameTextDic["25_36"].Replace("[day]", (outDic[cData] - GameManager.GetInstance().GetCurrDay()).ToString());
            npc.SetTalkString(word);

            count--;
        }

        for (int i = 0; i < this.npcItemList.Count; i++) {
            this.npcItemList[i].transfrom.anchoredPosition = new Vector2(i * 140, 0);
        }
    }
    #endregion

    /// <summary>
    /// Clicking the selected card again toggles it off; clicking any other card replaces the
    /// selection.
    /// </summary>
    private void OnNPCClickHandle(EventData e) {
        var item = e.GetParameter<NpcHeadItemUI>("item");
        if (item == this.selectItem) {
            this.SetSelectItem(null);
            return;
        }
        this.SetSelectItem(item);
    }

    /// <summary>
    /// Does nothing when ui is already selected. Otherwise it closes the current dialog and clears
    /// the selection, then selects a non-null ui and opens its dialog; passing null only closes the
    /// dialog.
    /// </summary>
    private void SetSelectItem(NpcHeadItemUI ui) {
        if (ui != this.selectItem) {
            this.CloseCurrUI();

            if (this.selectItem != null) {
                this.selectItem = null;
            }
            if (ui != null) {
                this.selectItem = ui;
                this.OpenCurrUI();
            }
        }
    }

    /// <summary>
    /// Picks the dialog by the card's data type, checked in this order: ClerkData, SupplierVO
    /// (story or free variant by game mode), CaseSupplierVO, then SceneNpcVO. For scene NPCs the
    /// NPC type opens a fixed panel or a conversation with a fixed id. A type with no matching case
    /// opens nothing, and the card stays selected.
    /// </summary>
    private void OpenCurrUI() {
        if (this.selectItem != null) {
            var bVO = this.selectItem.data;
            if (bVO is ClerkData) {
                InterviewUI.ShowInterviewUI(bVO as ClerkData);
            } else if (bVO is SupplierVO) {
                if (GameManager.GetInstance().GameMode == GameModeType.StoryMode) {
                    SupplierUI.ShowSupplierUI(bVO as SupplierVO);
                } else {
                    SupplierFreeUI.ShowSupplierUI(bVO as SupplierVO);
                }
            } else if (bVO is CaseSupplierVO) {
                this.ShowCaseCaseSupplier(bVO as CaseSupplierVO);
            } else if (bVO is SceneNpcVO) {
                var sVO = bVO as SceneNpcVO;
                switch (sVO.type) {
                    case SceneNpcType.收破烂:
                        RecoveryUI.ShowRecoveryUI();
                        break;
                    case SceneNpcType.浩南哥:
                        RecommendUI.ShowRecommendUI();
                        break;
                    case SceneNpcType.小马哥:
                        FreeFairUI.ShowFreeFairUI();
                        break;
                    case SceneNpcType.包工头:
                        BuildNewFloorUI.ShowBuildNewFloorUI();
                        break;
                    case SceneNpcType.渣渣灰:
                        ConversationUI.ShowConversationUI(sVO, 192, null);
                        break;
                    case SceneNpcType.娘炮张:
                        ConversationUI.ShowConversationUI(sVO, 193, null);
                        break;
                    case SceneNpcType.吴总监:
                        ConversationUI.ShowConversationUI(sVO, 194, null);
                        break;
                    case SceneNpcType.白小姐:
                        UIManager.GetInstance().ShowUI("ActivityUI", UITools.PopLayer);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// If NoviceManager shows conversation 178 for this supplier, the buy panel opens when
    /// ConversationUI's OnHide fires; otherwise it opens at once.
    /// </summary>
    private void ShowCaseCaseSupplier(CaseSupplierVO csVO) {
        EventDispatcher<EventData>.EventDispatcherDelegate onConvHideHandle = (EventData e) => {
            BuyCaseUI.ShowBuyCaseUI(csVO);
        };
        if (NoviceManager.GetInstance().ShowNoviceConv(178, csVO)) {
            ConversationUI.OnHide.AddListener(onConvHideHandle);
        } else {
            BuyCaseUI.ShowBuyCaseUI(csVO);
        }
    }

    /// <summary>
    /// Acts only when there is both a selection and a dialog, and only a BaseStreetUI dialog takes
    /// the arrow index.
    /// </summary>
    private void RefreshUIPosIndex() {
        if (this.selectItem != null) {
            if (this.currUI != null) {
                if (this.currUI is BaseStreetUI) {
                    var index = this.npcItemList.IndexOf(this.selectItem);
                    (this.currUI as BaseStreetUI).SetDialogArrow(index);
                }
            }
        }
    }

    private void CloseCurrUI() {
        if (this.currUI != null) {
            this.currUI.HideUI();
            this.currUI = null;
        }
    }

    /// <summary>
    /// Unselecting first closes any open dialog; every card is then recycled and the row emptied.
    /// Cards in removeNpcDic are not in the row and are left to the slide runner or to HideUI.
    /// </summary>
    private void CleanNPC() {
        this.SetSelectItem(null);
        foreach (var item in this.npcItemList) {
            UITools.RecoveryUIEntity(item);
        }
        this.npcItemList.Clear();
    }

    private void OnStoryStateUpdateHandle(EventData e) {
        this.CheckStoryState();
    }

    /// <summary>
    /// Hides the button and drops its handlers. It is shown again only in story mode, when the
    /// current story has started its talk, is set in this scene and has a function type other than
    /// StoryFunctionType.过场. A function type outside the three cases shows the button with no click
    /// handler. The button sits at y 248 when cards exist and at y 100 otherwise.
    /// </summary>
    private void CheckStoryState() {
        this.btn_story.gameObject.SetActive(false);
        this.btn_story.onClick.RemoveAllListeners();
        if (GameManager.GetInstance().GameMode == GameModeType.StoryMode) {
            var gsVO = GameManager.GetInstance().GameStory;
            if (gsVO != null && gsVO.IsStartTalked && gsVO.storyVO.talkScene == this.sceneVO.id && gsVO.storyVO.functionType != StoryFunctionType.过场) {
                switch (gsVO.storyVO.functionType) {
                    case StoryFunctionType.剁手节:
                        // The button's handlers are cleared above, so each state update leaves
                        // exactly one handler.
                        this.btn_story.onClick.AddListener(StoryManager.GetInstance().JoinStoryFair);
                        break;
                    case StoryFunctionType.小店计划:
                        this.btn_story.onClick.AddListener(StoryManager.GetInstance().JoinStoryProject);
                        break;
                    case StoryFunctionType.还钱:
                        this.btn_story.onClick.AddListener(StoryManager.GetInstance().OpenStoryLoan);
                        break;
                }
                this.btn_story.gameObject.SetActive(true);
                this.img_story.sprite = Resources.Load<Sprite>("Image/Npc/" + gsVO.storyVO.functionIcon);
                this.img_story.SetNativeSize();
                var pos = (this.btn_story.transform as RectTransform).anchoredPosition;
                if (this.npcItemList.Count > 0) {
                    pos.y = 248;
                } else {
                    pos.y = 100;
                }
                (this.btn_story.transform as RectTransform).anchoredPosition = pos;
            }
        }
    }
}
