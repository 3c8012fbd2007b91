/*
 * One row of the props list: SetData fills icon, name, type, supplier, an on-sale tag and stock
 * count from a StorePropsInfoData, and SetSelect shows or hides the selection highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreInfoPropsListItemUI : CommonBaseListItemUI
{
    GameObject img_select;

    Image img_props;
    Text txt_count;
    Text txt_name;
    Text txt_label;
    Text txt_supplier;
    Text txt_tips;

    public StorePropsInfoData spiDA;

    public StoreInfoPropsListItemUI(GameObject _assets) : base(_assets) { }

    protected override void InitUI()
    {
        base.InitUI();
        img_select = (transfrom as Transform).Find("img_select").gameObject;

        txt_name = GetComponentByChild<Text>("txt_name");
        txt_label = GetComponentByChild<Text>("txt_label");
        txt_supplier = GetComponentByChild<Text>("txt_supplier");
        txt_tips = GetComponentByChild<Text>("txt_tips");

        RectTransform itemCon = GetComponentByChild<RectTransform>("item");
        img_props = itemCon.GetComponentByChild<Image>("img_props");
        txt_count = itemCon.GetComponentByChild<Text>("txt_count");

        // Rows start unselected; only SetSelect turns the highlight on.
        img_select.SetActive(false);
    }
    public override void HideUI()
    {
        base.HideUI();
        // Clearing the data on hide lets the list's confirm handler detect a row that holds
        // nothing through its null check.
        spiDA = null;
    }

    public override void SetData(BaseVO data) 
    {
        spiDA = data as StorePropsInfoData;

        img_props.sprite = Resources.Load<Sprite>("Image/Props/" + spiDA.pVO.icon);
        // Resizes the image to the loaded sprite's own pixel size, so icons of different sizes
        // keep their proportions.
        img_props.SetNativeSize();

        txt_name.text = spiDA.pVO.ColorName;
        txt_label.text = spiDA.pVO.TypeName;
        txt_supplier.text = spiDA.SupplierName;

        if (spiDA.IsOnSell)
            txt_tips.text = "<color=#ffcc00>" + configMgr.gameTextDic["22_2"] + "</color>";
        else
            txt_tips.text = "";

        // Zero stock is shown as a grey dash instead of "0".
        if (spiDA.storeCount == 0)
            txt_count.text = "<color=#aaaaaa>-</color>";
        else
            txt_count.text = spiDA.storeCount.ToString();
    }
    public override void SetSelect(bool boo) 
    {
        img_select.SetActive(boo);
    }
}
