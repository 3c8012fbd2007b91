/*
 * Shows a black-screen guide tip with a fixed title, a picture and a description taken from a
 * GuideVO. The static entry point opens the panel through UIManager and then fills it through the
 * Instance set in InitUI. ShowUI hooks the confirm button and sends PAUSE_GAME; HideUI unhooks it
 * and sends PLAY_GAME. Confirming hides the panel and then fires OnComplete.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowGuideTipsUI : BaseCustomUI
{

    private static ShowGuideTipsUI Instance;
    private static EventDispatcher<EventData> onCompleteDispatcher;
    public const string UIName = "ShowGuideTipsUI";

    private Text txt_title;
    private Button btn_confirm;
    private Text txt_desc;
    private Image img_assets;

    public static void ShowShowGuideTipsUI(GuideVO gVO)
    {
        BaseSingle<UIManager>.GetInstance().ShowUI(UIName, UITools.BlackScreenLayer);
        Instance.RenderPanel(gVO);
    }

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

    public ShowGuideTipsUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        var panel = GetComponentByChild<RectTransform>("panel");

        btn_confirm = panel.GetComponentByChild<Button>("btn_confirm");
        // The title and picture sit under pnl_content, and the description sits one level deeper
        // under desc, so rect is moved down in that order.
        RectTransform rect = panel.GetComponentByChild<RectTransform>("pnl_content");

        txt_title = rect.Find("txt_title").GetComponent<Text>();
        img_assets = rect.GetComponentByChild<Image>("img_assets");

        rect = rect.GetComponentByChild<RectTransform>("desc");
        txt_desc = rect.GetComponentByChild<Text>("txt_desc");

        Instance = this;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();

        txt_title.text = configMgr.gameTextDic["c_16"];
    }


    public override void ShowUI()
    {
        base.ShowUI();

        AddListener();

        var data = new EventData("PAUSE_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    public override void HideUI()
    {
        base.HideUI();

        RemoveListener();

        var data = new EventData("PLAY_GAME");
        data.SetParameter("ui", this);
        data.Send();
        data.CleanUp();
    }

    protected override void AddListener()
    {
        // RemoveListener runs first so repeated shows leave exactly one click handler on the
        // button.
        RemoveListener();
        btn_confirm.onClick.AddListener(OnBtnConfirmClickHandle);
    }

    protected override void RemoveListener()
    {
        btn_confirm.onClick.RemoveListener(OnBtnConfirmClickHandle);
    }

    /// <summary>
    /// 确认按钮
    /// </summary>
    private void OnBtnConfirmClickHandle()
    {
        UITools.PlayBtnClickSFX();

        BaseSingle<UIManager>.GetInstance().HideUI(UIName);

        if (onCompleteDispatcher != null)
        {
            onCompleteDispatcher.Dispatcher(null);
        }
    }

    private void RenderPanel(GuideVO gVO)
    {
        txt_desc.text = gVO.guidePicText;
        // The sprite is loaded by name from Resources under Image/GuidePics. Resources.Load
        // returns null when nothing matches, which leaves the image with no sprite.
        img_assets.sprite = Resources.Load<Sprite>("Image/GuidePics/" + gVO.guidePic);
    }
}
