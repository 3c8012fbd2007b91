/*
 * One entry in a case list: it holds a StoreCaseInfoData, shows that case's small sprite, and
 * toggles a selection highlight when the owning list calls SetSelect.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaseBaseListItemUI : CommonBaseListItemUI {

	public StoreCaseInfoData sciDA;
	protected GameObject img_select;
	protected Image img_assets;

	public CaseBaseListItemUI(object _assets) : base(_assets as GameObject){
	
	}
	
	protected override void InitUI(){
		base.InitUI ();
		
		img_select = transfrom.Find("img_select").gameObject;
		img_assets = GetComponentByChild<RectTransform>("item").GetComponentByChild<Image>("img_assets");
	}

	public override void HideUI ()
	{
		base.HideUI ();

		// The list checks sciDA for null to decide whether the tips panel and info button show, so
		// clearing it here makes a hidden item count as empty.
		sciDA = null;
	}

	public override void SetData (BaseVO data)
	{
		sciDA = data as StoreCaseInfoData;
		// The sprite is loaded from Resources under Image/CaseMini by caseVO.assets, so data has
		// to be a StoreCaseInfoData with a caseVO.
		img_assets.sprite = Resources.Load<Sprite>("Image/CaseMini/" + sciDA.caseVO.assets);
	}

	public override void SetSelect (bool boo)
	{
		img_select.SetActive(boo);
	}
}
