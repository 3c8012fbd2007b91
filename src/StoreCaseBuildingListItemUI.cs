/*
 * Store case list row that shows a case's name, its remaining count against stock, and optional
 * new and lock markers. InitUI caches the children and hides the markers, SetData fills the texts
 * after the base class has taken the data, and SetNew and SetLock toggle the markers later.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreCaseBuildingListItemUI : CaseBaseListItemUI {
	private GameObject info;
	private Text txt_name;
	private Text txt_remain;
	private Text txt_lock;
	private GameObject ani_new;
	private GameObject img_lock;

	public StoreCaseBuildingListItemUI(object _assets):base(_assets as GameObject){}

	protected override void InitUI(){
		base.InitUI ();
		info = transfrom.Find ("info").gameObject;
		txt_name = UIUtility.GetComponentByChild<Text> (info.transform, "txt_name");
		txt_remain = UIUtility.GetComponentByChild<Text> (info.transform, "txt_remain");

		ani_new = transfrom.Find("ani_new").gameObject;
		// The shared new-item animation prefab is cloned under the ani_new container, so toggling
		// that container shows or hides the animation.
		GameObject aniGO = (GameObject)GameObject.Instantiate (Resources.Load<GameObject> ("UI/ani_new"), ani_new.transform);

		img_lock = transfrom.Find ("img_lock").gameObject;

		img_select.SetActive (false);
		ani_new.SetActive (false);
		img_lock.SetActive (false);
	}

	public override void SetData (BaseVO data){
		base.SetData (data);

		txt_name.text = sciDA.caseVO.ColorName;
		int remain = sciDA.RemainCount;
		txt_remain.text = configMgr.gameTextDic["c_29"] + ":" + sciDA.RemainCount + "/" + sciDA.storeCount;
		// Amber while any remain, red at zero or below; e.g. 2 remaining of 5 in stock reads
		// "…:2/5" in amber.
		if (sciDA.RemainCount > 0) {
			txt_remain.color = new Color (1f, 0.76f, 0f, 1);
		} else {
			txt_remain.color = Color.red;
		}
	}

	public void SetNew(bool boo){
		ani_new.SetActive (boo);
	}

	public void SetLock(bool boo){
		img_lock.SetActive (boo);
	}
}
