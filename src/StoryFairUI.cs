/*
 * Shows the story fair popup with three tabs: total, opponents and rewards, each a sub-UI built
 * over a child of "panel". ShowStoryFairUI first checks FairManager.CanJoinFair and otherwise
 * shows conversation 173. SetData loads the StoryFairVO, puts its task text on the option bar and
 * opens tab 1. Confirm fires the static OnConfirm dispatcher and closes the popup. HideUI recycles
 * the option bar, clears OnConfirm listeners and resets the tab state.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoryFairUI : BaseCustomUI {
    private static StoryFairUI Instance;

    public const string UIName = "StoryFairUI";

    private static EventDispatcher<EventData> onConfirmDispatcher;
    private Text txt_title;

    private StoryFairTotalUI totalUI;
    private StoryFairOpponentUI oppUI;
    private StoryFairRewardUI rewardUI;

    private Button btn_type1;
    private Button btn_type2;
    private Button btn_type3;

    private CommonOptionBarUI opBarUI;

    private int panelType;

    private StoryFairVO sfVO;

    /// <summary>
    /// ShowUI must come before SetData. The option bar that SetData writes to is created in ShowUI,
    /// and Instance is set in InitUI.
    /// </summary>
    public static void ShowStoryFairUI(int sfID) {
        if (BaseSingle<FairManager>.GetInstance().CanJoinFair()) {
            BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
            Instance.SetData(sfID);
        } else {
            ConversationUI.ShowConversationUI(null, 173, null);
        }
    }

    /// <summary>
    /// Created on first read. HideUI removes all of its listeners, so callers subscribe again after
    /// each ShowStoryFairUI.
    /// </summary>
    public static EventDispatcher<EventData> OnConfirm {
        get {
            if (onConfirmDispatcher == null) {
                onConfirmDispatcher = new EventDispatcher<EventData>();
            }
            return onConfirmDispatcher;
        }
    }

    public StoryFairUI(GameObject _assets) : base(_assets) {

    }

    protected override void InitUI() {
        base.InitUI();

        Transform panel = transfrom.Find("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();

        totalUI = new StoryFairTotalUI(panel.Find("totalCon").gameObject);
        oppUI = new StoryFairOpponentUI(panel.Find("opponentCon").gameObject);
        rewardUI = new StoryFairRewardUI(panel.Find("rewardCon").gameObject);

        Transform btnCon = panel.Find("btnCon");
        btn_type1 = btnCon.Find("btn_type1").GetComponent<Button>();
        btn_type2 = btnCon.Find("btn_type2").GetComponent<Button>();
        btn_type3 = btnCon.Find("btn_type3").GetComponent<Button>();

        // A value of -1 means no tab is active, so the first SetPanelType(1) is never skipped as a
        // repeat.
        panelType = -1;
        Instance = this;
    }

    protected override void RenderUIText() {
        base.RenderUIText();

        txt_title.text = configMgr.gameTextDic["25_1"];
        btn_type1.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_4"];
        btn_type2.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_8"];
        btn_type3.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_9"];
    }

    public override void ShowUI() {
        base.ShowUI();

        AddListener();

        // The option bar is taken on show and recycled in HideUI. It is made the last sibling so
        // it draws above the panel, at the origin and unit scale.
        if (opBarUI == null) {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }
    }

    public override void HideUI() {
        base.HideUI();

        RemoveListener();
        sfVO = null;
        if (opBarUI != null) {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        if (onConfirmDispatcher != null) {
            onConfirmDispatcher.RemoveAllListener();
        }

        // Resetting to -1 makes the next SetData render tab 1 again, even if tab 1 was open when
        // the popup was hidden.
        panelType = -1;

        totalUI.HideUI();
        oppUI.HideUI();
        rewardUI.HideUI();
    }

    protected override void AddListener() {
        RemoveListener();

        // The confirm button belongs to the total tab's sub-UI and is wired here so confirming
        // closes the whole popup.
        totalUI.btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
        btn_type1.onClick.AddListener(OnBtnType1ClickHandle);
        btn_type2.onClick.AddListener(OnBtnType2ClickHandle);
        btn_type3.onClick.AddListener(OnBtnType3ClickHandle);
    }

    protected override void RemoveListener() {
        totalUI.btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
        btn_type1.onClick.RemoveListener(OnBtnType1ClickHandle);
        btn_type2.onClick.RemoveListener(OnBtnType2ClickHandle);
        btn_type3.onClick.RemoveListener(OnBtnType3ClickHandle);
    }

    /// <summary>
    /// The click sound plays even when the tab is already active. Only the tab switch is skipped.
    /// </summary>
    private void OnBtnType1ClickHandle() {
        UITools.PlayBtnClickSFX();
        if (panelType != 1) {
            SetPanelType(1);
        }
    }


    private void OnBtnType2ClickHandle() {
        UITools.PlayBtnClickSFX();
        if (panelType != 2) {
            SetPanelType(2);
        }
    }

    private void OnBtnType3ClickHandle() {
        UITools.PlayBtnClickSFX();
        if (panelType != 3) {
            SetPanelType(3);
        }
    }

    private void OnBtnBackClickHandle() {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    /// <summary>
    /// Listeners are notified before the hide request is made, since HideUI removes every OnConfirm
    /// listener.
    /// </summary>
    private void OnBtnConfirmClickHandle() {
        UITools.PlayBtnClickSFX();

        if (onConfirmDispatcher != null) {
            onConfirmDispatcher.Dispatcher(null);
        }

        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    private void SetData(int fID) {
        ConfigManager configMgr = BaseSingle<ConfigManager>.GetInstance();

        sfVO = configMgr.GetStoryFairVO(fID);

        // SetData reads sfVO and opBarUI, so it needs ShowUI to have created the option bar first.
        opBarUI.SetTip(sfVO.taskContentText);

        SetPanelType(1);
    }

    /// <summary>
    /// Asking for the tab that is already active returns at once. Each case gives its own button
    /// the "btnTab-d" sprite and the others "btnTab", shows only its sub-UI and fills it from sfVO.
    /// A type other than 1 to 3 is stored but changes nothing on screen.
    /// </summary>
    private void SetPanelType(int type) {
        if (panelType == type) {
            return;
        }

        panelType = type;

        switch (panelType) {
            case 1:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type3.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");

                totalUI.ShowUI();
                oppUI.HideUI();
                rewardUI.HideUI();
                
                totalUI.SetData(sfVO);
                break;
            case 2:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
                btn_type3.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");

                totalUI.HideUI();
                oppUI.ShowUI();
                rewardUI.HideUI();

                oppUI.SetData(sfVO);
                break;
            case 3:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type3.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");

                totalUI.HideUI();
                oppUI.HideUI();
                rewardUI.ShowUI();

                rewardUI.SetData(sfVO);
                break;
        }
    }
}
