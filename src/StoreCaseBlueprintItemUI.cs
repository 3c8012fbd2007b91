/*
 * Displays one case blueprint in a store list: name, effect, owned count, an optional maintain
 * cost, icon, and a price colored by affordability. Clicks are reported through the OnClick
 * dispatcher, which is created on first use. ShowUI attaches the button listener and HideUI
 * detaches it. SetData fills the labels from a CaseBlueprintVO, and SetSelect toggles the
 * highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreCaseBlueprintItemUI : BaseCustomUI
{
    EventDispatcher<EventData> onClickDispatcher;
    public EventDispatcher<EventData> OnClick
    {
        get 
        {
            // The dispatcher is created on first read, so a click dispatches nothing until
            // something has accessed OnClick.
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
            }

            return onClickDispatcher;
        }
    }

    Button btn;
    GameObject img_select;
    Image icon_textbook;
    Text txt_count;
    Text txt_name;
    Text txt_price;
    Text txt_effect;
    Text txt_maintain;

    public CaseBlueprintVO cbVO;

    /// <summary>
    /// The asset is cast with as, so anything other than a GameObject reaches the base constructor
    /// as null.
    /// </summary>
    public StoreCaseBlueprintItemUI(object _assets)
        : base(_assets as GameObject)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        btn = gameObject.GetComponent<Button>();
        img_select = transfrom.Find("img_select").gameObject;
        txt_name = GetComponentByChild<Text>("txt_name");
        txt_maintain = GetComponentByChild<Text>("txt_maintain");
        txt_price = GetComponentByChild<Text>("txt_price");
        txt_effect = GetComponentByChild<Text>("txt_effect");

        RectTransform trans = GetComponentByChild<RectTransform>("item");
        icon_textbook = UIUtility.GetComponentByChild<Image>(trans, "icon_textbook");
        txt_count = UIUtility.GetComponentByChild<Text>(trans, "txt_count");
    }

    public override void ShowUI()
    {
        base.ShowUI();
        AddListener();
    }

    public override void HideUI() 
    {
        base.HideUI();
        RemoveListener();
    }

    protected override void AddListener()
    {
        // Removing first keeps exactly one click handler even if AddListener runs twice.
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
    }

    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }

    void OnBtnClickHandle()
    {
        if (onClickDispatcher != null)
        {
            // Dispatches null as the payload; listeners have to know which item they subscribed to
            // and can read its cbVO.
            onClickDispatcher.Dispatcher(null);
        }
    }

    public void SetData(CaseBlueprintVO data)
    {
        cbVO = data;
        // The owned count is read once per SetData call and is not refreshed until SetData runs
        // again.
        txt_count.text = "" + OfficeManager.Instance.GetCaseBlueprintCount(cbVO.id);

        txt_name.text = cbVO.ColorName;
        txt_effect.text = cbVO.desc;

        // The maintain line appears only for positive values; e.g. maintain 3 shows the c_43 text
        // in yellow followed by a red "+3", while zero or less clears the line.
        if (cbVO.maintain >0)
        {
            txt_maintain.text = "<color=#ffcc00>" + configMgr.gameTextDic["c_43"] + "</color><color=#ff0000>+" + cbVO.maintain + "</color>";
        }
        else
        {
            txt_maintain.text = "";
        }


        // The sprite is loaded from Resources under Image/ProductIcon/Blueprint using the
        // blueprint's icon name.
        icon_textbook.sprite = Resources.Load<Sprite>("Image/ProductIcon/Blueprint/" + cbVO.icon);
        int v1 = data.GetCostValue();
        // The price is green when the 金钱 store currency covers the cost and red otherwise.
        if (GameManager.Instance.HasStoreCurrency(StoreCurrencyType.金钱, v1))
        {
            txt_price.text = "<color=#00ff00>" + data.GetCostValue() + "</color>";
        }
        else
        {
            txt_price.text = "<color=#ff0000>" + data.GetCostValue() + "</color>";
        }
    }

    public void SetSelect(bool boo) 
    {
        img_select.SetActive(boo);
    }
}
