/*
 * Drives one floor tile of the store building view, built from the "UI/StoreViewFloorItemUI"
 * prefab. SetData chooses the floor sprite, theme frame, theme name and tips from the floor's
 * building and theme state. Clicks go out through the per-instance OnClick dispatcher and are
 * ignored while the floor is being built. The parent view sets the selection highlight and lantern
 * pairs through SetSelect, SetLanternCount and HideLantern.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreViewFloorItemUI : BaseUI {
    private EventDispatcher<EventData> onClickDispatcher;

    private Button btn;
    private GameObject img_select;
    private TalkUI talkUI;
    private GameObject lantern_l1;
    private GameObject lantern_l2;
    private GameObject lantern_r1;
    private GameObject lantern_r2;
    private Image img_floor;
    private Text txt_themeName;
    private Image img_frame;
    private GameObject TipsFix;
    private GameObject TipsFix2;

    /// <summary>
    /// Holds the floor shown by this tile. HideUI sets it to null, and StoreViewUI checks for null
    /// before opening floor info.
    /// </summary>
    public StoreFloorEntityData sfEtyDA;

    /// <summary>
    /// Every call instantiates a fresh copy of the prefab, so any pooling belongs to the caller.
    /// </summary>
    public static StoreViewFloorItemUI GetNewEntity() {
        GameObject _assets = GameObject.Instantiate(Resources.Load<GameObject>("UI/StoreViewFloorItemUI")) as GameObject;
        return new StoreViewFloorItemUI(_assets);
    }

    public EventDispatcher<EventData> OnClick {
        get {
            if (onClickDispatcher == null) {
                onClickDispatcher = new EventDispatcher<EventData>();
            }

            return onClickDispatcher;
        }
    }

    public StoreViewFloorItemUI(GameObject _assets) : base(_assets) {

    }

    /// <summary>
    /// The children are found by name. Transform.Find returns null for a missing child, so the
    /// .gameObject access throws if the prefab lacks one.
    /// </summary>
    protected override void InitUI() {
        base.InitUI();

        btn = gameObject.GetComponent<Button>();
        img_floor = GetComponentByChild<Image>("img_floor");
        lantern_l1 = transfrom.Find("lantern_l1").gameObject;
        lantern_l2 = transfrom.Find("lantern_l2").gameObject;
        lantern_r1 = transfrom.Find("lantern_r1").gameObject;
        lantern_r2 = transfrom.Find("lantern_r2").gameObject;

        RectTransform img_selectRect = GetComponentByChild<RectTransform>("img_select");
        img_select = img_selectRect.gameObject;

        img_frame = GetComponentByChild<Image>("img_frame");
        // The name text is looked up under img_frame's transform, so turning the frame off also
        // hides the theme name.
        txt_themeName = UIUtility.GetComponentByChild<Text>(img_frame.transform, "txt_themeName");

        TipsFix = transfrom.Find("TipsFix").gameObject;
        TipsFix2 = transfrom.Find("TipsFix2").gameObject;
    }

    public override void ShowUI() {
        base.ShowUI();

        AddListener();
    }

    public override void HideUI() {
        base.HideUI();

        RemoveListener();
        sfEtyDA = null;
    }

    /// <summary>
    /// Removing the handler first keeps repeated ShowUI calls from attaching OnBtnClickHandle more
    /// than once.
    /// </summary>
    protected override void AddListener() {
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
    }

    protected override void RemoveListener() {
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }

    private void OnBtnClickHandle() {
        // A floor under construction swallows the click, so the parent can never select it.
        if (sfEtyDA.IsBuilding) {
            return;
        }

        // The dispatcher exists only once something has read OnClick, so null means there are no
        // subscribers.
        if (onClickDispatcher != null) {
            onClickDispatcher.Dispatcher(null);
        }
    }

    /// <summary>
    /// There are three cases. A building floor gets floor sprite "-2" with both tips on and the
    /// frame off. A themed floor gets its theme's floor sprite, plus a frame and a coloured name
    /// unless the theme id is 999. A floor with no theme gets sprite "-1", a fixed no-theme label
    /// and the frame off.
    /// </summary>
    public void SetData(StoreFloorEntityData _sfEtyDA) {
        sfEtyDA = _sfEtyDA;
        if (sfEtyDA.IsBuilding) {
            img_floor.sprite = Resources.Load<Sprite>("Image/ThemeFloorView/floor/-2");
            TipsFix.SetActive(true);
            TipsFix2.SetActive(true);
            img_frame.gameObject.SetActive(false);
        } else {
            if (sfEtyDA.HasTheme()) {
                img_floor.sprite = Resources.Load<Sprite>("Image/ThemeFloorView/floor/" + sfEtyDA.themeVO.assets);
                
                if (sfEtyDA.themeVO.id == 999) {
                    img_frame.gameObject.SetActive(false);
                }else {
                    img_frame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/" + sfEtyDA.themeVO.assets);
                    img_frame.gameObject.SetActive(true);
                    txt_themeName.text = "<color=#ffcc00>" + sfEtyDA.themeVO.name + "</color>";
                }
                
            } else {
                txt_themeName.text = "无主题";
                img_frame.sprite = Resources.Load<Sprite>("Image/ThemeFrame/0");
                img_floor.sprite = Resources.Load<Sprite>("Image/ThemeFloorView/floor/-1");
                img_frame.gameObject.SetActive(false);
            }

            // Both images are resized to their new sprites' native size after the swap.
            img_frame.SetNativeSize();
            TipsFix.SetActive(false);
            TipsFix2.SetActive(false);
        }
        img_floor.SetNativeSize();
    }

    public void SetSelect(bool boo) {
        img_select.SetActive(boo);
    }

    /// <summary>
    /// Only a value of 1 shows the first lantern pair. Any other value, such as 2 or 0, shows the
    /// second pair.
    /// </summary>
    public void SetLanternCount(int i) {

        if (i == 1) {
            lantern_l1.SetActive(true);
            lantern_r1.SetActive(true);
            lantern_l2.SetActive(false);
            lantern_r2.SetActive(false);
        } else {
            lantern_l1.SetActive(false);
            lantern_r1.SetActive(false);
            lantern_l2.SetActive(true);
            lantern_r2.SetActive(true);
        }
    }

    /// <summary>
    /// Turns all four lanterns off. StoreViewFloorUI uses this for floors under construction.
    /// </summary>
    public void HideLantern() {
        lantern_l2.SetActive(false);
        lantern_r2.SetActive(false);
        lantern_l1.SetActive(false);
        lantern_r1.SetActive(false);
    }
}
