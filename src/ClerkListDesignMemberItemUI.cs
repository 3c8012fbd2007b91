/*
 * Clerk list entry used when picking design members. Besides the base clerk display, it shows
 * three labels, one per ClerkDesignType. Each label is green with an up arrow or red with a down
 * arrow, depending on this clerk's bonus for that type under a given rate table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ClerkListDesignMemberItemUI : ClerkBaseListItemUI
{
	private Text txt_theme;
	private Text txt_blueprint;
	private Text txt_txtbook;
	
	private string panelText1;
	private string panelText2;
	private string panelText3;

	public ClerkListDesignMemberItemUI (GameObject _assets) : base(_assets)
	{
	
	}

	protected override void InitUI()
	{
		base.InitUI ();

		txt_theme = GetComponentByChild<Text>("txt_theme");
		txt_blueprint = GetComponentByChild<Text>("txt_blueprint");
		txt_txtbook = GetComponentByChild<Text>("txt_txtbook");
	}
	
	public override void SetData (BaseVO data){
		base.SetData (data);
	}

	protected override void RenderUIText ()
	{
		base.RenderUIText ();
		
		// The label texts are cached here so that RenderAddition only wraps them in colour and an
		// arrow.
		panelText1 = configMgr.gameTextDic["16_4"];
		panelText2 = configMgr.gameTextDic["16_5"];
		panelText3 = configMgr.gameTextDic["16_6"];
	}

	public void RenderAddition(Dictionary<ClerkDesignType, int> rateDic)
	{
		// The returned dictionary is read by key below, so it has to contain all three design
		// types or the indexer throws.
		Dictionary<ClerkDesignType, int> dic = ClerkFormulaUtility.Get员工创意加成 (clerkDA, rateDic);
		
		// A bonus of exactly zero counts as no gain and shows red with a down arrow.
		if(dic[ClerkDesignType.主题企划] > 0){
			txt_theme.text = "<color=#00ff00>" + panelText1 + "↑</color>";
		}else{
			txt_theme.text = "<color=#ff0000>" + panelText1 + "↓</color>";
		}
		if(dic[ClerkDesignType.设施图纸] > 0){
			txt_blueprint.text = "<color=#00ff00>" + panelText2 + "↑</color>";
		}else{
			txt_blueprint.text = "<color=#ff0000>" + panelText2 + "↓</color>";
		}
		if(dic[ClerkDesignType.培训教材] > 0){
			txt_txtbook.text = "<color=#00ff00>" + panelText3 + "↑</color>";
		}else{
			txt_txtbook.text = "<color=#ff0000>" + panelText3 + "↓</color>";
		}
	}
}
