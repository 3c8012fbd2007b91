/*
 * One tile in the case shop grid, showing a case's picture, name, price and remaining count, plus
 * a selection mark and a new-item animation. Instances are built from the "UI/BuyCaseItemUI"
 * prefab, and clicks reach the owner through the lazily built OnClick dispatcher.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BuyCaseItemUI : BaseCustomUI {
    private EventDispatcher<EventData> onClickDispatcher;
    private Button btn;
    private Image img_assets;
    private Text txt_price, txt_count;
    private Text txt_name;
    private GameObject img_select, ani_new, tips;
    /// <summary>
    /// The case this tile shows; HideUI sets it to null, which lets the owning list tell empty
    /// tiles apart.
    /// </summary>
    public CaseVO caseVO;

    public static BuyCaseItemUI GetNewEntity() {
        return new BuyCaseItemUI(UnityEngine.Object.Instantiate<GameObject>((UnityEngine.Resources.Load("UI/BuyCaseItemUI") as GameObject)));
    }

    /// <summary>
    /// Returns null before the button is found. Otherwise the first call creates the dispatcher and
    /// hooks the button once, so later calls add listeners to that same dispatcher; clicks dispatch
    /// with null data.
    /// </summary>
    public EventDispatcher<EventData> OnClick {
        get {
            if (btn == null) {
                return null;
            }
            if (onClickDispatcher == null) {
                onClickDispatcher = new EventDispatcher<EventData>();
                btn.interactable = true;
                btn.onClick.AddListener(() => {
                    onClickDispatcher.Dispatcher(null);
                });
            }
            return onClickDispatcher;
        }
    }

    public BuyCaseItemUI(GameObject _assets) : base(_assets) {
    }

    protected override void InitUI() {
        base.InitUI();
        btn = gameObject.GetComponent<Button>();

        img_select = transfrom.Find("img_select").gameObject;
        ani_new = transfrom.Find("ani_new").gameObject;
        tips = transfrom.Find("tips").gameObject;
        txt_name = GetComponentByChild<Text>("txt_name");

        // Places the animation prefab under ani_new, which SetNew toggles; both markers start
        // hidden below.
        UnityEngine.Object.Instantiate<GameObject>(UnityEngine.Resources.Load("UI/ani_new") as GameObject, ani_new.transform);

        RectTransform rt = GetComponentByChild<RectTransform>("item");
        img_assets = UIUtility.GetComponentByChild<Image>(rt, "img_assets");
        rt = GetComponentByChild<RectTransform>("info");
        txt_price = UIUtility.GetComponentByChild<Text>(rt, "txt_price");
        txt_count = rt.Find("txt_count").Find("txt").GetComponent<Text>();

        ani_new.SetActive(false);
        img_select.SetActive(false);
    }

    public override void HideUI() {
        base.HideUI();
        caseVO = null;
    }

    /// <summary>
    /// The count decides the look: 0 shows the tips object, the 25_26 text and gray art; -1 hides
    /// the count line; any other value is written into the 25_27 text. The price turns red when
    /// StoreCurrencyType.金钱 cannot cover it.
    /// </summary>
    public void SetData(CaseVO _caseVO, int count) {
        caseVO = _caseVO;
        img_assets.sprite = UnityEngine.Resources.Load<Sprite>("Image/CaseMini/" + caseVO.assets);
        img_assets.SetNativeSize();

        int priceValue = caseVO.BuyPrice;
        txt_price.text = "" + priceValue;
        if (BaseSingle<GameManager>.GetInstance().HasStoreCurrency(StoreCurrencyType.金钱, priceValue)) {
            txt_price.color = Color.white;
        } else {
            txt_price.color = Color.red;
        }
        if (count == 0) {
            tips.SetActive(true);
            txt_count.text = configMgr.gameTextDic["25_26"];
            txt_count.transform.parent.gameObject.SetActive(true);
            img_assets.material = AssetsManager.DefaultGray;
            txt_name.text = "<color=#aaaaaa>" + caseVO.name + "</color>";
        } else {
            tips.SetActive(false);
            if (count == -1) {
                txt_count.transform.parent.gameObject.SetActive(false);
            } else {
                txt_count.text = configMgr.gameTextDic["25_27"].Replace("[count]", count.ToString());
                txt_count.transform.parent.gameObject.SetActive(true);
            }
            img_assets.material = null;
            txt_name.text = caseVO.ColorName;
        }
    }

    public void SetSelect(bool boo) {
        img_select.SetActive(boo);
    }

    public void SetNew(bool boo) {
        ani_new.SetActive(boo);
    }
}
