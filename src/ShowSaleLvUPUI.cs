/*
 * Shows a pop-up announcing a rise in a supplier's sales level, with the supplier's name and a
 * pooled NPC head. ShowShowSaleLvUPUI opens it through UIManager and then fills it through the
 * static Instance set in InitUI. This relies on ShowUI having created npcUI first. ShowUI and
 * HideUI send paired PAUSE_GAME and PLAY_GAME events, and HideUI returns the NPC head to its pool.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 销售等级提升页面
/// </summary>
public class ShowSaleLvUPUI : BaseCustomUI
{
    private static ShowSaleLvUPUI Instance;
    public static void ShowShowSaleLvUPUI(SupplierVO supplVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.PopLayer);
        Instance.RenderPanel(supplVO);
    }
    private static EventDispatcher<EventData> onCompleteDispatcher;
    public static EventDispatcher<EventData> OnComplete
    {
        get
        {
            // The dispatcher is created lazily; until someone subscribes, the confirm handler
            // dispatches nothing.
            return onCompleteDispatcher ?? (onCompleteDispatcher = new EventDispatcher<EventData>());
        }
    }

    public ShowSaleLvUPUI(GameObject _assets) : base(_assets)
    {
    }

    /// <summary>
    /// UI name
    /// </summary>
    public const string UIName = "ShowSaleLvUPUI";

    private Text txt_title;
    private Button btn_confirm;
    /// <summary>
    /// 名字
    /// </summary>
    private Text txt_name;
    /// <summary>
    /// npc显示位置
    /// </summary>
    private Transform npcCon;
    private NpcHeadItemUI npcUI;
    protected override void InitUI()
    {
        base.InitUI();
        var panel = GetComponentByChild<RectTransform>("panel");
        txt_title = panel.Find("txt_title").GetComponent<Text>();
        btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");
        // npcCon and txt_name are found from the root rather than under panel.
        npcCon = transfrom.Find("NPC");
        txt_name = GetComponentByChild<Text>("txt_name");
        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_title.text = configMgr.gameTextDic["20_63"];
        this.btn_confirm.transform.Find("Text").GetComponent<Text>().text = configMgr.gameTextDic["b_2"];
    }

    /// <summary>
    /// 显示UI
    /// </summary>
    public override void ShowUI()
    {
        base.ShowUI();
        // A fresh NPC head is taken for each showing and placed at the container's origin at unit
        // scale.
        npcUI = NpcHeadItemUI.GetNewEntity();
        npcUI.SetParent(npcCon);
        npcUI.transfrom.localScale = Vector3.one;
        npcUI.transfrom.anchoredPosition = Vector3.zero;
        AddListener();
        BaseSingle<MusicManager>.GetInstance().PlayOneShotSoundEffect("sfx_done2");
        EventData eData = new EventData("PAUSE_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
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
        EventData eData = new EventData("PLAY_GAME");
        eData.SetParameter("ui", this);
        eData.Send();
        eData.CleanUp();
    }

    protected override void AddListener()
    {
        // Removing first means a repeated ShowUI never attaches the handler twice.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    private void OnBtnConfirmClickHandle()
    {
        // This handler does not hide the pop-up itself; it only plays the click sound and fires
        // OnComplete.
        UITools.PlayBtnClickSFX();
        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    private void RenderPanel(SupplierVO supplVO)
    {
        txt_name.text = supplVO.name;
        // npcUI must already exist, so this runs only after ShowUI.
        npcUI.SetData(supplVO);
    }
}
