/*
 * Shows the fair's reward table as four reward rows, filled from the fair data's reward sets for
 * positions 1 to 4. Each row lists up to three rewards as text. FairInfoRewardUI builds the rows
 * and refreshes them on every show, and FairInfoRewardItemUI turns one reward dictionary into
 * lines by reward type.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FairInfoRewardUI : BaseCustomUI
{
	private List<FairInfoRewardItemUI> itemList;

	private Text txt_1;
	private Text txt_2;
	public static FairInfoRewardUI GetNewEntity()
	{
		return UITools.GetUIEntity<FairInfoRewardUI>("FairInfoRewardUI");
	}

	public FairInfoRewardUI(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();

		itemList = new List<FairInfoRewardItemUI>();
		for (int i = 0; i < 4; i++)
		{
			itemList.Add(new FairInfoRewardItemUI(transfrom.Find("rewardItem" + (i + 1)).gameObject));
		}

		txt_1 = transfrom.Find("title").Find("txt").GetComponent<Text>();
		// This title text sits inside the fourth row's object, apart from that row's three reward
		// texts.
		txt_2 = transfrom.Find("rewardItem4").Find("txt").GetComponent<Text>();

	}

	protected override void RenderUIText()
	{
		base.RenderUIText();
		txt_1.text = configMgr.gameTextDic["11_2"];
		txt_2.text = configMgr.gameTextDic["11_3"];

	}

	public override void ShowUI()
	{
		base.ShowUI();

		RenderPanel();
	}

	public void RenderPanel()
	{
		GameFairData gfDA = GameManager.GetInstance().GameFair;
		for (int i = 0; i < 4; i++)
		{
			itemList[i].SetData(gfDA.GetFairReward(i + 1));
		}
		

	}
}

public class FairInfoRewardItemUI : BaseCustomUI
{
	private List<Text> txtList;
	

	public FairInfoRewardItemUI(GameObject _assets) : base(_assets)
	{
	}

	protected override void InitUI()
	{
		base.InitUI();

		txtList = new List<Text>();
		for (int i = 0; i < 3; i++)
		{
			txtList.Add(transfrom.Find("item" + (i + 1)).Find("txt_name").GetComponent<Text>());
		}
		
	}

	

	public void SetData(Dictionary<string,int> data )
	{
		int index = 0;
		// Each key is a reward type stored as its integer in text. The value is either a config
		// id, resolved to a name, or a plain amount for the two amount types, and it replaces
		// "[text]" in that type's template. Entries after the third are ignored, and a type
		// missing from the switch leaves its line unchanged while still using it up.
		foreach (string key in data.Keys)
		{
			if(index>=txtList.Count)
			{
				break;
			}
			Text txt_info = txtList[index];
			FairRewardType type = (FairRewardType)int.Parse( key);
			switch(type)
			{
				case	FairRewardType.设施:
					txt_info.text = configMgr.gameTextDic["11_4"].Replace("[text]", configMgr.GetCaseVO(data[key]).ColorName);
					break;
				case FairRewardType.主题:
					txt_info.text = configMgr.gameTextDic["11_5"].Replace("[text]", configMgr.GetFloorThemeVO(data[key]).name);
				
					break;
				case FairRewardType.财务卡:
					txt_info.text = configMgr.gameTextDic["11_6"].Replace("[text]", configMgr.GetFinanceCardVO(data[key]).name);
					break;
				case FairRewardType.金钱:
					txt_info.text = configMgr.gameTextDic["11_7"].Replace("[text]",data[key]+"");
					break;
				case FairRewardType.铜币:
					txt_info.text = configMgr.gameTextDic["11_8"].Replace("[text]",data[key]+"");
					break;
				case FairRewardType.图纸:
					txt_info.text = configMgr.gameTextDic["11_9"].Replace("[text]", configMgr.GetCaseBlueprintVO(data[key]).ColorName);
					break;
				case FairRewardType.教材:
					txt_info.text = configMgr.gameTextDic["11_10"].Replace("[text]", configMgr.GetTextbookVO(data[key]).ColorName);
					break;
			}
			index++;

			
		}
		for (int i = data.Count; i < txtList.Count; i++)
		{
			txtList[i].text = "";
		}
	}

}
