/*
 * A popup that describes a story project: the client NPC, their opening line, a description, and
 * the task goals drawn by an embedded ProjectTaskInfoUI. The static ShowProjectSignInUI opens it
 * through UIManager, then reaches the panel through the static Instance set in InitUI. If
 * GameManager already holds a project, that project is shown read-only with no confirm button and
 * a shorter panel. Otherwise config project pID is shown with a confirm button. Confirm dispatches
 * OnConfirm and closes the popup. HideUI returns the pooled widgets and removes every OnConfirm
 * listener, so subscribers must register again for each showing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoryProjectUI : BaseCustomUI
{
    private static StoryProjectUI Instance;
    public static void ShowProjectSignInUI(int pID)
    {
        // Instance is assigned only in InitUI. The calls below assume that showing through
        // UIManager has already run it and ShowUI, which creates npcUI for RenderPanel.
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);

        // pID is ignored whenever a project is already in progress.
        GameProjectData GameProject = BaseSingle<GameManager>.GetInstance().GameProject;
        if (GameProject != null)
        {
            Instance.SetData(GameProject);
        }
        else
        {
            Instance.SetData(pID);
        }
    }

    public const string UIName = "StoryProjectUI";

    private Text txt_title;
    private RectTransform panel;

    private Transform npcCon;
    private NpcHeadItemUI npcUI;
    private Text txt_clientName;
    private Text txt_taskTalk;
    private ProjectTaskInfoUI taskInfoUI;

    private CommonOptionBarUI opBarUI;
    private Text txt_desc;
    private Button btn_confirm;

    private ProjectInfoVO piVO;

    /// <summary>
    /// The dispatcher is static, so listeners are shared across showings until HideUI clears them.
    /// </summary>
    private static EventDispatcher<EventData> onConfirmDispatcher;

    public static EventDispatcher<EventData> OnConfirm
    {
        get
        {
            // It is created lazily, so callers can subscribe before the popup has ever opened.
            if (onConfirmDispatcher == null)
            {
                onConfirmDispatcher = new EventDispatcher<EventData>();
            }
            return onConfirmDispatcher;
        }
    }

    public StoryProjectUI(GameObject _assets) : base(_assets)
    {
    }
    protected override void InitUI()
    {
        base.InitUI();

        panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();
        btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");

        RectTransform rt = panel.GetComponentByChild<RectTransform>("headInfo");
        npcCon = rt.Find("NpcHeadItemUI");
        txt_clientName = rt.GetComponentByChild<Text>("txt_clientName");
        txt_taskTalk = rt.GetComponentByChild<Text>("txt_taskTalk");

        rt = panel.GetComponentByChild<RectTransform>("taskInfo");
        taskInfoUI = new ProjectTaskInfoUI(rt.gameObject);

        rt = panel.GetComponentByChild<RectTransform>("descCon");
        txt_desc = rt.GetComponentByChild<Text>("txt_desc");

        // Instance is published only after all widgets are found.
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["25_13"];
        btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_52"];
    }

    #region Override Func

    public override void ShowUI()
    {
        base.ShowUI();

        if (npcUI == null)
        {
            npcUI = NpcHeadItemUI.GetNewEntity();
            npcUI.SetParent(npcCon);
            npcUI.transfrom.localScale = Vector3.one;
            npcUI.transfrom.anchoredPosition = Vector3.zero;
        }

        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            // Moving the bar to the last sibling draws it above the panel content. Its back
            // handler closes the popup without dispatching OnConfirm.
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }

        // The task block follows this panel's visibility and is hidden again in HideUI.
        taskInfoUI.ShowUI();
        AddListener();
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        if (npcUI != null)
        {
            UITools.RecoveryUIEntity(npcUI);
            npcUI = null;
        }

        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }

        taskInfoUI.HideUI();
        piVO = null;
        // Listeners are cleared on every hide, whether the player confirmed or backed out.
        if (onConfirmDispatcher != null)
        {
            onConfirmDispatcher.RemoveAllListener();
        }
    }

    protected override void AddListener()
    {
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }
    #endregion

    #region Event Func

    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }

    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (onConfirmDispatcher != null)
        {
            // The dispatch comes before HideUI, because HideUI removes all OnConfirm listeners and
            // they would otherwise never fire.
            onConfirmDispatcher.Dispatcher(null);
        }
        BaseSingle<UIManager>.GetInstance().HideUI(UIName);
    }
    #endregion

    #region Set Data
    private void SetData(int pID)
    {
        var configMgr = BaseSingle<ConfigManager>.GetInstance();
        piVO = configMgr.GetProjectInfoVO(pID);

        RenderPanel();
        // The confirm button is visible only for a project not yet taken.
        btn_confirm.gameObject.SetActive(true);

        Vector2 v2 = panel.sizeDelta;
        // The panel height is 815 here and 720 in the read-only variant, and the larger size goes
        // with the visible confirm button.
        v2.y = 815;
        panel.sizeDelta = v2;
    }

    private void SetData(GameProjectData gameProjectDA)
    {
        piVO = gameProjectDA.piVO;

        RenderPanel();
        btn_confirm.gameObject.SetActive(false);

        Vector2 v2 = panel.sizeDelta;
        v2.y = 720;
        panel.sizeDelta = v2;
    }

    private void RenderPanel()
    {
        // The description field is sized to its text.
        var configMgr = BaseSingle<ConfigManager>.GetInstance();

        SceneNpcVO npc = configMgr.GetSceneNpcVO(piVO.npcID);
        npcUI.SetData(npc);
        txt_clientName.text = npc.name;
        txt_taskTalk.text = piVO.startTalk;

        txt_desc.text = piVO.descText;
        // The width is set from the text's preferred width and the height is kept. If the text
        // prefers 340 units, the rect becomes 340 wide.
        Vector2 v2 = txt_desc.rectTransform.sizeDelta;
        v2.x = txt_desc.preferredWidth;
        txt_desc.rectTransform.sizeDelta = v2;

        // The goals render last, from the same piVO.
        taskInfoUI.SetData(piVO);
    }
    #endregion
}
