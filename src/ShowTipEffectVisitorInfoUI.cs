/*
 * Fills a visitor tooltip from a VisitorVO: category icon and name, purchase-level icon and
 * purchase value, region icon and name, plus a nested visitor-condition panel. InitUI caches the
 * widgets and creates the condition panel, and RenderUIText writes the fixed labels. SetData can
 * be rerun for any visitor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowTipEffectVisitorInfoUI : BaseCustomUI
{
    private Text txt_1;
    private Text txt_2;
    private Text txt_3;
    private Text txt_ctype;
    private Image icon_ctype;
    private Image icon_plv;
    private Text txt_purchase;
    private Image icon_region;
    private Text txt_region;
    private CommonVisitorConditionUI condUI;

    public ShowTipEffectVisitorInfoUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();

        RectTransform ctype = GetComponentByChild<RectTransform>("ctype");
        txt_1 = ctype.Find("txt_1").GetComponent<Text>();
        txt_ctype = ctype.GetComponentByChild<Text>("txt_ctype");
        icon_ctype = ctype.GetComponentByChild<Image>("icon_ctype");

        RectTransform purchase = GetComponentByChild<RectTransform>("purchase");
        txt_2 = purchase.Find("txt_2").GetComponent<Text>();
        txt_purchase = purchase.GetComponentByChild<Text>("txt_purchase");
        icon_plv = purchase.GetComponentByChild<Image>("icon_plv");

        RectTransform region = GetComponentByChild<RectTransform>("region");
        txt_3 = region.Find("txt_3").GetComponent<Text>();
        txt_region = region.GetComponentByChild<Text>("txt_info");
        icon_region = region.GetComponentByChild<Image>("icon");

        // The condition panel is created as a new entity and placed in the
        // CommonVisitorConditionUI slot, with position and scale reset.
        condUI = CommonVisitorConditionUI.GetNewEntity();
        condUI.SetParent(transfrom.Find("CommonVisitorConditionUI"));
        condUI.transfrom.anchoredPosition = Vector2.zero;
        condUI.transfrom.localScale = Vector3.one;
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["20_98"];
        txt_2.text = configMgr.gameTextDic["c_44"];
        txt_3.text = configMgr.gameTextDic["c_45"];
    }

    public void SetData(VisitorVO vVO)
    {
        // Sprites are loaded from Resources by a path built from a numeric field; type 2, for
        // example, loads Image/Icon/comboAni/combo_support2. A missing asset yields a null sprite.
        icon_ctype.sprite = Resources.Load<Sprite>("Image/Icon/comboAni/combo_support" + vVO.type);
        txt_ctype.text = GameFormulaUtility.VisitorTypeString(vVO.type);
        icon_plv.sprite = Resources.Load<Sprite>("Image/Icon/visitor_pLv" + vVO.purchaseLv);
        // SetNativeSize resizes the image to the loaded sprite's pixel size, so each level's icon
        // keeps its own dimensions.
        icon_plv.SetNativeSize();
        txt_purchase.text = vVO.purchase.ToString();

        txt_region.text = "<color=#ffcc00>" + vVO.RegionName + "</color>";
        icon_region.sprite = Resources.Load<Sprite>("Image/Icon/region" + vVO.region);
        icon_region.SetNativeSize();

        condUI.SetData(vVO);
    }
}
