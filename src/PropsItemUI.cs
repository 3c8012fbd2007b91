/*
 * Shows one prop as a clickable card with its icon, name and a star row sized to its level, and
 * can grey the card out as disabled. SetData fills the card, and ShowUI/HideUI attach and detach
 * the button handler. Clicks are forwarded through a dispatcher that is created on first use.
 * HideUI also resets anchors, enablement, data and dispatcher listeners, so the same entity can be
 * shown again with new data.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具信息
/// </summary>
public class PropsItemUI : BaseUI {

    public static PropsItemUI GetNewEntity() {
        return UITools.GetUIEntity<PropsItemUI>("PropsItemUI");
    }

    private EventDispatcher<EventData> onClickDispatcher;
    /// <summary>
    /// Created on first access. Until then OnBtnClickHandle has nothing to dispatch to, and clicks
    /// are dropped.
    /// </summary>
    public EventDispatcher<EventData> OnClick {
        get {
            if (onClickDispatcher == null) {
                onClickDispatcher = new EventDispatcher<EventData>();
            }
            return onClickDispatcher;
        }
    }

    private Button btn;
    private Image img_icon;
    private Text txt_name;
    private StarsConUI starUI;
    private bool enable;

    public PropsVO pVO;

    public PropsItemUI(GameObject _assets) : base(_assets) {

    }

    protected override void InitUI() {
        base.InitUI();
        img_icon = GetComponentByChild<Image>("img_icon");
        txt_name = GetComponentByChild<Text>("txt_name");
        starUI = new StarsConUI(transfrom.Find("starCon").gameObject);
        btn = gameObject.GetComponent<Button>();
        enable = true;
    }

    public override void ShowUI() {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI() {
        base.HideUI();
        RemoveListener();
        transfrom.anchorMax = transfrom.anchorMin = Vector2.one * 0.5f;
        // Runs before pVO is cleared, because re-enabling reads pVO.level to refill the stars.
        Enable = true;
        pVO = null;
        if (onClickDispatcher != null) {
            onClickDispatcher.RemoveAllListener();
        }
    }


    protected override void AddListener() {
        // Removing first keeps a repeated ShowUI from registering the handler twice.
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
    }

    protected override void RemoveListener() {
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }

    private void OnBtnClickHandle() {
        if (onClickDispatcher != null) {
            onClickDispatcher.Dispatcher(null);
        }
    }

    public void SetData(PropsVO _pVO) {
        pVO = _pVO;
        img_icon.sprite = Resources.Load<Sprite>("Image/Props/" + _pVO.icon);
        img_icon.SetNativeSize();
        txt_name.text = _pVO.TypeName;
        // The row always gets one star per level, but the stars are filled only while the card is
        // enabled; for example, a disabled level 3 card shows three empty stars.
        starUI.SetStarsCount(pVO.level);
        if (enable) {
            starUI.SetStarsLevel(pVO.level);
        } else {
            starUI.SetStarsLevel(0);
        }
        // Widens the name box to the text's preferred width and keeps the current height.
        Vector2 size = txt_name.rectTransform.sizeDelta;
        size.x = txt_name.preferredWidth;
        txt_name.rectTransform.sizeDelta = size;
    }

    public bool Enable {
        get {
            return enable;
        }
        set {
            // Acts only on a real change. Disabling loads the gray material and empties the stars;
            // enabling sets the material to null and refills the stars from pVO, so pVO must be
            // set when enabling.
            if (this.enable != value) {
                this.enable = value;
                Material m = null;
                if (!enable) {
                    m = Resources.Load<Material>("Shader/DefaultGray");
                    starUI.SetStarsLevel(0);
                } else {
                    starUI.SetStarsLevel(pVO.level);
                }
                gameObject.GetComponent<Image>().material = m;
                img_icon.material = m;
                btn.interactable = value;
            }
        }
    }

    public override void CleanUp() {
        starUI.CleanUp();
        starUI = null;
        pVO = null;
        base.CleanUp();
        if (onClickDispatcher != null) {
            onClickDispatcher.CleanUp();
            onClickDispatcher = null;
        }
    }
}
