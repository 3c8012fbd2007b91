/*
 * Renders one selectable row for one of three kinds of data: a stored prop, a prop combo effect
 * with a 铜钱 cost, or a bare effect. SetData keeps the data in vo and picks a renderer by its
 * runtime type. The combo renderer draws name and icon through the effect renderer and then adds
 * the price. InitUI must have looked up the child widgets before any render runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropsSaleModComboSelectItemUI : CommonBaseListItemUI
{
     private GameObject img_select;
    
     private Text txt_name;
     private Text txt_tips;
     private Text txt_price;
     private Image img_icon;

     public BaseVO vo;

     public PropsSaleModComboSelectItemUI(object _assets) : base(_assets as GameObject)
     {
     }

     protected override void InitUI() {
     	base.InitUI ();
     	img_select = transfrom.Find ("img_select").gameObject;
     	txt_name = GetComponentByChild<Text> ("txt_name");
     	img_icon = GetComponentByChild<Image> ("img_icon");
     	txt_tips = GetComponentByChild<Text> ("txt_tips");
     	txt_price = GetComponentByChild<Text> ("txt_price");
     }

     protected override void RenderUIText() {
     	base.RenderUIText ();
     	// The price label has a child "txt" that holds a fixed caption; the number itself goes
     	// into txt_price.
     	txt_price.transform.Find ("txt").GetComponent<Text> ().text = configMgr.gameTextDic["16_19"];
     }

     public override void HideUI() {
     	base.HideUI ();
    	// Dropping vo on hide leaves a hidden row holding no data.
    	vo = null;
     }

     public override void SetData(BaseVO data)
     {
     	vo = data;
    	// Each branch casts to a static type, and that type picks the matching private overload.
    	if (vo is StorePropsInfoData)
     	{
    		RenderPropsData(vo as StorePropsInfoData);
    	}
    	else if (vo is PropsComboEffectVO)
     	{
    		RenderComboEffData(vo as PropsComboEffectVO);
    	}
    	else
     	{
     		// Every other type is rendered as a bare BaseEffectData, with no price and no tips.
     		RenderComboEffData (vo as BaseEffectData);
     	}
     }

     private void RenderPropsData(StorePropsInfoData spiDA)
     {
     	txt_name.text = spiDA.pVO.ColorName;

     	img_icon.sprite = Resources.Load<Sprite> ("Image/Props/" + spiDA.pVO.icon);
     	img_icon.SetNativeSize ();
     	// Prop icons are drawn at native size scaled to 0.6. The effect path sets the scale back
     	// to one, so a reused row gets the right scale for either kind.
     	img_icon.transform.localScale = Vector3.one * 0.6f;

     	if (spiDA.IsOnSell)
     	{
     		txt_tips.text = configMgr.gameTextDic["16_20"];;
     	}
     	else
     	{
     		txt_tips.text = configMgr.gameTextDic["16_21"];;
     	}
     	txt_tips.gameObject.SetActive (true);
     	txt_price.gameObject.SetActive (false);

     	// The name rect is widened to the text's preferred width, so its width follows the text.
     	Vector3 rtSizeDelta = txt_name.rectTransform.sizeDelta;
     	rtSizeDelta.x = txt_name.preferredWidth;
     	txt_name.rectTransform.sizeDelta = rtSizeDelta;
     }

     private void RenderComboEffData(PropsComboEffectVO pceVO)
     {
     	// This call hides the price label, so the price must be filled and shown again afterwards.
     	RenderComboEffData (pceVO.effect);

     	int cost = pceVO.GetCostValue();
     	// The cost is white when the player holds at least that much 铜钱 and red otherwise. For
     	// example, a cost of 300 with less than 300 on hand shows a red "300".
     	if (GameManager.GetInstance().HasStoreCurrency(StoreCurrencyType.铜钱, cost))
     	{
     		txt_price.text = "<color=#ffffff>" + cost + "</color>";
     	}
     	else
     	{
     		txt_price.text = "<color=#ff0000>" + cost + "</color>";
     	}

     	txt_price.gameObject.SetActive (true);
     }

     private void RenderComboEffData(BaseEffectData eff)
     {
     	txt_name.text = eff.GetComboEffectString ();

     	img_icon.sprite = Resources.Load<Sprite> ("Image/Icon/comboAni/" + eff.GetComboEffectIcon());
     	img_icon.SetNativeSize ();
     	img_icon.transform.localScale = Vector3.one;

     	txt_price.text = "";
     	txt_price.gameObject.SetActive (false);
     	txt_tips.gameObject.SetActive (false);

     	Vector3 rtSizeDelta = txt_name.rectTransform.sizeDelta;
     	rtSizeDelta.x = txt_name.preferredWidth;
     	txt_name.rectTransform.sizeDelta = rtSizeDelta;
     }

     public override void SetSelect(bool boo)
     {
     	img_select.SetActive (boo);
     }
}
