/*
 * List row for a store prop built on PropsBaseListItemUI. SetStorePropsInfo fills stock, the heat
 * bar, the profit text and the on-sale tag from store data, while SetFairPropsInfo shows only heat
 * and on-sale state. SetCombo and SetNew toggle the combo badge and the new animation. HideUI
 * clears the new, select and combo markers, so a row shown again starts with none of them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StorePropsListItemUI : PropsBaseListItemUI {
	private Text txt_combo;
	private Text txt_stock;
	//弹力图
	private PopProcessUI popUI;
	private Button btn;
	private GameObject ani_new;

	private Image img_combo;
	private Image icon_effType;
	private Text txt_onSell;

	public StorePropsListItemUI(object _assets) : base(_assets as GameObject){

	}

	protected override void InitUI ()
	{
		base.InitUI ();
		txt_combo = GetComponentByChild<Text> ("txt_combo");


		txt_stock = GetComponentByChild<Text> ("txt_stock");

		// Points the inherited img_icon at this row's child named img_icon.
		img_icon = GetComponentByChild<Image> ("img_icon");
		//弹力图
		popUI = new PopProcessUI (transfrom.Find ("PopProcessUI").gameObject);

		ani_new = transfrom.Find("ani_new").gameObject;
		GameObject aniGO = (GameObject)Object.Instantiate (Resources.Load<GameObject> ("UI/ani_new"), ani_new.transform);

		img_combo = transfrom.Find ("img_combo").GetComponent<Image> ();
		icon_effType = img_combo.transform.Find ("icon_effType").GetComponent<Image> ();

		ani_new.SetActive (false);

		txt_onSell = GetComponentByChild<Text> ("txt_onSell");
	}

	public override void HideUI ()
	{
		base.HideUI ();
		ani_new.SetActive (false);
		img_select.SetActive (false);
		img_combo.gameObject.SetActive (false);
	}

	public void SetStorePropsInfo (StorePropsInfoData _spiDA,List<int> signList)
	{
		SetData (_spiDA.pVO);

		if (_spiDA.storeCount > 0) {
			txt_stock.text = "" + _spiDA.storeCount;
		} else {
			// Zero stock is shown greyed.
			txt_stock.text = "<color=#aaaaaa>0</color>";
		}

		//弹力图
		if (_spiDA.IsOnSell) {
			popUI.SetPop (BaseSingle<MyStoreManager>.GetInstance ().GetStoreCaseBoxEtyData (_spiDA.caseBoxPos).Heat);
		} else {
			popUI.SetPop (pVO.heat + BaseSingle<NewsManager>.GetInstance ().Get供应商流行热度 (_spiDA.Supplier));
		}

		// txt_combo shows profit: for an on-sale prop the box price minus cost, e.g. price 50 and
		// cost 30 shows 20; otherwise the stored Profit.
		if (_spiDA.IsOnSell) {
			StoreCaseBoxEntityData scbEtyDA = BaseSingle<MyStoreManager>.GetInstance ().GetStoreCaseBoxEtyData (_spiDA.caseBoxPos);
			txt_combo.text = "" + (scbEtyDA.Price - _spiDA.Cost);
		} else {
			txt_combo.text = "" + _spiDA.Profit;
		}

		txt_onSell.gameObject.SetActive (_spiDA.IsOnSell);
	}

	public void SetFairPropsInfo (FairPropsInfoData _fpiDA)
	{
		SetData (_fpiDA.pVO);

		txt_stock.text = "";
		txt_combo.text = "";
		txt_onSell.gameObject.SetActive (_fpiDA.IsOnSell);

		popUI.SetPop (_fpiDA.pVO.heat);
	}

	public void SetNew(bool boo){
		ani_new.SetActive (boo);
	}

	public override void SetSelect (bool boo)
	{
		img_select.SetActive (boo);
	}

	public void SetCombo(PropsComboVO pcVO){
		//特定情况 门店内道具要显示指向性
		if (pcVO == null) {
			img_combo.gameObject.SetActive (false);
		} else {
			img_combo.gameObject.SetActive (true);
			// Two-prop combos get combo1 with no blink; any other size gets combo2 and the blink
			// animation.
			if (pcVO.comboIDList.Count == 2) {
				img_combo.sprite = Resources.Load<Sprite> ("Image/Icon/combo1");
				img_combo.transform.Find ("ani_Blink").gameObject.SetActive (false);
			} else {
				img_combo.sprite = Resources.Load<Sprite> ("Image/Icon/combo2");
				img_combo.transform.Find ("ani_Blink").gameObject.SetActive (true);
			}
			// The effect icon is loaded by name from the comboAni folder.
			icon_effType.sprite = Resources.Load<Sprite> ("Image/Icon/comboAni/" + pcVO.effect.GetComboEffectIcon ());
		}
	}
}
