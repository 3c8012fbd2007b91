/*
 * Displays one store product slot, loading a prefab variant chosen by a side value. SetData and
 * SetDataOnSell each show either an empty placeholder with the button disabled, or the product's
 * name, count and the icon image for its type. The two methods differ only in which price they
 * show. Clicks play a sound and reach OnClick subscribers once that dispatcher has been read.
 * ShowUI and HideUI attach and detach the listener, HideUI also drops the product data, and Select
 * toggles a highlight object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;




/// <summary>
/// 商店商品物品
/// </summary>
public class StationReportCheckPointStoreItemUI : BaseUI
{
    public static StationReportCheckPointStoreItemUI GetNewEntity(StationReportCheckPointStoreItemSide side)
    {
        // The prefab name is the base name plus the enum member's name, e.g. a member named X
        // loads UI/StationReportCheckPointStoreItemUI_X.
        return new StationReportCheckPointStoreItemUI(GameObject.Instantiate(Resources.Load<GameObject>("UI/StationReportCheckPointStoreItemUI_"+side.ToString())));
    }


    private EventDispatcher<EventData> onClickDispatcher;
    public EventDispatcher<EventData> OnClick
    {
        get
        {
            if (onClickDispatcher == null)
            {
                onClickDispatcher = new EventDispatcher<EventData>();
            }
            return onClickDispatcher;
        }
    }

    //-----------------------------------
    private Button btn;
    private Text txt_count;
    private Text txt_price;
    private Text txt_name;
    private GameObject empty;
    private GameObject img_select;

    private GameObject assets;

    /// <summary>
    /// Maps each product type to its own icon Image; a type with no entry makes SetData throw
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<StoreProductType,Image> imgDic;

    //------------------------------------
    public StationReportCheckPointStoreItemUI(GameObject _assets):base(_assets)
    {

    }
    protected override void InitUI()
    {
        base.InitUI();

        img_select = transfrom.Find("img_select").gameObject;
        empty = transfrom.Find("empty").gameObject;

        // This local shadows the assets field: the field keeps the GameObject, while the local
        // Transform is used for the child lookups below.
        Transform assets = transfrom.Find("assets");
        this.assets = assets.gameObject;
        imgDic = new Dictionary<StoreProductType, Image>();
        imgDic.Add(StoreProductType.设施case, assets.Find("img_case").GetComponent<Image>());
        imgDic.Add(StoreProductType.设计图blueprint, assets.Find("img_bluePrint").GetComponent<Image>());
        imgDic.Add(StoreProductType.创意idea, assets.Find("img_idea").GetComponent<Image>());
        imgDic.Add(StoreProductType.主题企划书theme, assets.Find("img_theme").GetComponent<Image>());
        imgDic.Add(StoreProductType.教材textbook, assets.Find("img_textBook").GetComponent<Image>());
        imgDic.Add(StoreProductType.签约商品prop, assets.Find("img_prop").GetComponent<Image>());

        txt_count = assets.Find("txt_count").GetComponent<Text>();
        txt_price = assets.Find("txt_price").GetComponent<Text>();
        txt_name = assets.Find("txt_name").GetComponent<Text>();
        // The button sits on the root object itself, not on a child.
        btn = base.gameObject.GetComponent<Button>();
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
        spDA = null;
    }

    //------------------------------------

    protected override void AddListener()
    {
        // Removing first keeps repeated ShowUI calls from adding the handler twice.
        RemoveListener();
        btn.onClick.AddListener(OnBtnClickHandle);
    }
    protected override void RemoveListener()
    {
        btn.onClick.RemoveListener(OnBtnClickHandle);
    }
    private void OnBtnClickHandle()
    {
        UITools.PlayBtnClickSFX();
        if (onClickDispatcher != null)
        {
            onClickDispatcher.Dispatcher(null);
        }
    }

    public bool Select
    {
        get
        {
            // Reads activeSelf, so the value follows this object's own flag even when a parent is
            // inactive.
            return img_select.activeSelf;
        }
        set
        {
            img_select.SetActive(value);
        }
    }

    //----------------------------------------
    public StoreProductData spDA;
    public void SetData(StoreProductData _spDA,bool isTran=false)
    {
        spDA = _spDA;

        // A null product shows the empty placeholder, and the previous name, count and icon stay
        // inside the hidden assets object.
        if (spDA == null)
        {
            btn.interactable = false;
            empty.SetActive(true);
            assets.SetActive(false);
        }
        else
        {
            btn.interactable = true;
            empty.SetActive(false);
            assets.SetActive(true);

            txt_name.text = spDA.ProductName;

            txt_count.text = spDA.count+"";

            // All icons are hidden first so that only the one for this type stays visible when the
            // slot is reused.
            foreach (Image item in imgDic.Values)
            {
                item.gameObject.SetActive(false);
            }

            Image img = imgDic[spDA.type];

            img.gameObject.SetActive(true);

            img.sprite = Resources.Load<Sprite>(spDA.ProductIconUrl);
            img.SetNativeSize();

            // isTran decides whether the buy price is shown; by default it is hidden.
            if (isTran)
            {
            
                txt_price.gameObject.SetActive(true);
                txt_price.text = spDA.ProductPrice + "";
            }
            else
            {
                txt_price.gameObject.SetActive(false);
            }

        }

    }

    /// <summary>
    /// Works like SetData with the price always shown, but uses ProductSellPrice instead of
    /// ProductPrice.
    /// </summary>
    public void SetDataOnSell(StoreProductData _spDA)
    {
        spDA = _spDA;

        if (spDA == null)
        {
            btn.interactable = false;
            empty.SetActive(true);
            assets.SetActive(false);
        }
        else
        {
            btn.interactable = true;
            empty.SetActive(false);
            assets.SetActive(true);

            txt_name.text = spDA.ProductName;

            txt_count.text = spDA.count + "";

            foreach (Image item in imgDic.Values)
            {
                item.gameObject.SetActive(false);
            }

            Image img = imgDic[spDA.type];

            img.gameObject.SetActive(true);

            img.sprite = Resources.Load<Sprite>(spDA.ProductIconUrl);
            img.SetNativeSize();

            
                // Forces the price label on, undoing a hide left by an earlier SetData call with
                // isTran false.
                txt_price.gameObject.SetActive(true);

            txt_price.text = spDA.ProductSellPrice + "";
        }
    }
}
