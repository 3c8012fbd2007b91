/*
 * Simple panel. At init the tip text is cleared, and RenderUIText fills txt with the gameTextDic
 * entry 28_92 through the base class's configMgr.
 */
using UnityEngine;
using UnityEngine.UI;
public class SaveFilesProcessinsUI : BaseCustomUI
{

	public const string UIName = "SaveFilesProcessinsUI";

	/*提示*/
	private Text txt_tip;
	private Text txt;

	public SaveFilesProcessinsUI(GameObject _assets) : base(_assets)
	{

	}

	protected override void InitUI()
	{
		base.InitUI();

		txt = GetComponentByChild<Text>("txt");
		txt_tip = transfrom.Find("txt_tip").GetComponent<Text>();

		txt_tip.text = "";

	}

	protected override void RenderUIText()
	{
		base.RenderUIText();

		this.txt.text = configMgr.gameTextDic["28_92"];
	}

	public override void ShowUI()
	{
		base.ShowUI();

	}

}
