/*
 * List row for a finance card showing its icon, name and one-line description, with a selection
 * frame and an in-use marker that the owning list toggles.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreOfficeFinanceCardListItemUI : CommonBaseListItemUI {
	private GameObject img_select;
	private Image img_icon;
	private Text txt_name;
	private Text txt_label;

	private GameObject usingObj;
	public FinanceCardVO fcVO;
	public StoreOfficeFinanceCardListItemUI(object _assets):base(_assets as GameObject){}
	
	protected override void InitUI ()
	{
		base.InitUI ();
		img_select = transfrom.Find ("img_select").gameObject;
		img_icon = UIUtility.GetComponentByChild<Image> (GetComponentByChild<RectTransform>("item"),"img_icon");
		txt_name = GetComponentByChild<Text> ("txt_name");
		txt_label = GetComponentByChild<Text> ("txt_label");

		usingObj = transfrom.Find ("using").gameObject;
	}
	protected override void RenderUIText () {

		base.RenderUIText ();
		usingObj.transform.Find ("txt").GetComponent<Text> ().text = configMgr.gameTextDic ["16_35"];//装备中
	}

	public override void SetData (BaseVO data)
	{
		fcVO = data as FinanceCardVO;
		// The icon is loaded from Resources by the card's icon name under the FinanceCard folder.
		img_icon.sprite = Resources.Load<Sprite> ("Image/ProductIcon/FinanceCard/"+fcVO.icon);
		txt_name.text = fcVO.name;
		// Line breaks become spaces so the description fits the single label.
		string desc = fcVO.desc.Replace ("\n", " ");
		txt_label.text = desc;
	}

	public override void SetSelect(bool boo){
		img_select.SetActive (boo);
	}

	public void SetUsing(bool boo){
		usingObj.SetActive (boo);
	}

}
