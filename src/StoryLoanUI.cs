/*
 * A popup with two tabs, info and clerk, opened through the static ShowLoanUI on UIManager's pop
 * layer. ShowUI selects tab 1 and adds a pooled option bar whose back button hides the popup.
 * Confirming on the info tab calls LoanManager.ReGameLoan and then closes. HideUI resets the tab
 * state and returns the option bar, so every opening starts on tab 1.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 新手流程贷款
/// </summary>
public class StoryLoanUI : BaseCustomUI
{
    private static StoryLoanUI Instance;
    private static EventDispatcher<EventData> onConfirmDispatcher;
    /// <summary>
    /// The dispatcher is created on first access and is static, so every instance shares it.
    /// </summary>
    public static EventDispatcher<EventData> OnConfirm
    {
        get
        {
            if (onConfirmDispatcher == null)
            {
                onConfirmDispatcher = new EventDispatcher<EventData>();
            }
            return StoryLoanUI.onConfirmDispatcher;
        }
    }

    public const string UIName = "StoryLoanUI";
    public static void ShowLoanUI()
    {
        UIManager.GetInstance().ShowUI(UIName, UITools.PopLayer);
    }

    private StoryLoanInfoUI infoUI;
    private StoryLoanClerkUI clerkUI;
    private Text txt_title;

    private CommonOptionBarUI opBarUI;

    private Button btn_type1;
    private Button btn_type2;
    private int panelType;
    public StoryLoanUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        Transform bodyCon = transfrom.Find("panel");
        txt_title = bodyCon.Find("txt_title").GetComponent<Text>();

        infoUI = new StoryLoanInfoUI(bodyCon.Find("infoCon").gameObject);
        clerkUI = new StoryLoanClerkUI(bodyCon.Find("clerkCon").gameObject);

        bodyCon = bodyCon.Find("btnCon");
        btn_type1 = bodyCon.Find("btn_type1").GetComponent<Button>();
        btn_type2 = bodyCon.Find("btn_type2").GetComponent<Button>();
        // -1 means no tab is selected, so that the first SetPanelType(1) gets past its equality
        // guard.
        panelType = -1;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["25_10"];
        btn_type1.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_4"];
        btn_type2.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_50"];
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
        // This only takes effect because HideUI resets panelType to -1. Otherwise a reopened popup
        // would keep whatever tab was last chosen.
        SetPanelType(1);

        //操作条
        if (opBarUI == null)
        {
            opBarUI = CommonOptionBarUI.GetNewEntity();
            opBarUI.SetParent(transfrom);
            opBarUI.transfrom.SetAsLastSibling();
            opBarUI.transfrom.anchoredPosition = Vector2.zero;
            opBarUI.transfrom.localScale = Vector3.one;
            opBarUI.SetBackHandle(OnBtnBackClickHandle);
        }
    }

    public override void HideUI()
    {
        base.HideUI();
        RemoveListener();

        panelType = -1;
        infoUI.HideUI();
        clerkUI.HideUI();
        if (opBarUI != null)
        {
            UITools.RecoveryUIEntity(opBarUI);
            opBarUI = null;
        }
    }

    protected override void AddListener()
    {
        RemoveListener();
        // The confirm button belongs to the info tab's child UI.
        infoUI.btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
        btn_type1.onClick.AddListener(OnBtnType1ClickHandle);
        btn_type2.onClick.AddListener(OnBtnType2ClickHandle);
    }
    protected override void RemoveListener()
    {
        infoUI.btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
        btn_type1.onClick.RemoveListener(OnBtnType1ClickHandle);
        btn_type2.onClick.RemoveListener(OnBtnType2ClickHandle);
    }

    private void OnBtnType1ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (panelType != 1)
        {
            SetPanelType(1);
        }
    }
    private void OnBtnType2ClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (panelType != 2)
        {
            SetPanelType(2);
        }
    }

    private void OnBtnBackClickHandle()
    {
        UITools.PlayBtnClickSFX();
        UIManager.GetInstance().HideUI(UIName);
    }

    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();
        // The loan is taken before the popup closes.
        LoanManager.GetInstance().ReGameLoan();
        //关闭界面
        UIManager.GetInstance().HideUI(UIName);
    }

    

    private void SetPanelType(int type)
    {
        // The active tab gets the "btnTab-d" sprite and the other tab gets "btnTab", and the
        // matching child UI is shown while the other is hidden. A type other than 1 or 2 is stored
        // but changes nothing on screen.
        if (panelType == type) return;
        panelType = type;
        switch (panelType)
        {
            case 1:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                infoUI.ShowUI();
                clerkUI.HideUI();
                break;
            case 2:
                btn_type1.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab");
                btn_type2.image.sprite = Resources.Load<Sprite>("Image/Icon/btnTab-d");
                infoUI.HideUI();
                clerkUI.ShowUI();
                break;
        }
    }
}
