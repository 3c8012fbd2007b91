/*
 * Fills four reward rows of a story fair from sfVO.rewardDic. Each reward string is split into
 * pairs of type id and value, and the resulting dictionary goes to the row for that reward's key.
 * Each StoryFairRewardItemUI formats up to three of those pairs with localized templates and
 * blanks its unused labels.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class StoryFairRewardUI : BaseCustomUI
{
    private Text txt_1;
    private Text txt_2;
    private List<StoryFairRewardItemUI> itemList;

    public StoryFairRewardUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        this.itemList = new List<StoryFairRewardItemUI>();
        // Rows rewardItem1 to rewardItem4. SetData maps reward key i to row i-1, so the keys must
        // be between 1 and 4.
        for (int i = 1; i <= 4; i++)
        {
            itemList.Add(new StoryFairRewardItemUI(transfrom.Find("rewardItem" + i).gameObject));
        }
        txt_1 = transfrom.Find("title").Find("txt_1").GetComponent<Text>();
        // txt_2 lives inside the fourth row, not in the title.
        txt_2 = transfrom.Find("rewardItem4").Find("txt_2").GetComponent<Text>();
    }

    protected override void RenderUIText()
    {
        base.RenderUIText();
        txt_1.text = configMgr.gameTextDic["25_2"];
        txt_2.text = configMgr.gameTextDic["25_3"];
    }

    public void SetData(StoryFairVO sfVO)
    {
        Dictionary<string, int> dic;
        string[] ss;
        foreach (int i in sfVO.rewardDic.Keys)
        {
            dic= new Dictionary<string, int>();
            // Entries are separated by '|' and each one has the form "type,value". For example,
            // "2,500|3,20" becomes {"2":500, "3":20}. A repeated type within one string makes
            // Dictionary.Add throw, and a value that is not an integer makes int.Parse throw.
            foreach (string str in sfVO.rewardDic[i].Split('|'))
            {
                ss = str.Split(',');
                dic.Add(ss[0], int.Parse(ss[1]));
            }
            itemList[i - 1].SetData(dic);
        }
    }
}


public class StoryFairRewardItemUI : BaseCustomUI
{

    private List<Text> txtList;

    public StoryFairRewardItemUI(GameObject _assets) : base(_assets)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        this.txtList = new List<Text>();
        // Each reward row has three name labels, item1 to item3.
        for (int i = 1; i <= 3; i++)
        {
            txtList.Add(transfrom.Find("item" + i).Find("txt_name").GetComponent<Text>());
        }
    }

    public void SetData(Dictionary<string,int> data)
    {
        int index = 0;
        Text txt;
        FairRewardType type;
        foreach (string key in data.Keys)
        {
            // Labels are filled in the order the dictionary enumerates its keys. Entries beyond
            // the third end the method early, which also skips the blanking loop.
            if (index >= this.txtList.Count) return;
            txt = txtList[index];
            // The key is cast to FairRewardType. For the money types the value is printed as is,
            // and for the other types it is an id looked up in config. Each template then has
            // "[text]" replaced. A type without a case leaves its label unchanged but still uses
            // up a slot.
            type = (FairRewardType)int.Parse(key);
            switch (type)
            {
                case FairRewardType.设施:
                    txt.text= configMgr.gameTextDic["11_4"].Replace("[text]", configMgr.GetCaseVO(data[key]).ColorName); 
                    break;
                case FairRewardType.主题:
                    txt.text = configMgr.gameTextDic["11_5"].Replace("[text]", configMgr.GetFloorThemeVO(data[key]).name); 
                    break;
                case FairRewardType.财务卡:
                    txt.text = configMgr.gameTextDic["11_6"].Replace("[text]", configMgr.GetFinanceCardVO(data[key]).name); 
                    break;
                case FairRewardType.金钱:
                    txt.text= configMgr.gameTextDic["11_7"].Replace("[text]", data[key] + ""); 
                    break;
                case FairRewardType.铜币:
                    txt.text= configMgr.gameTextDic["11_8"].Replace("[text]", data[key] + ""); 
                    break;
                case FairRewardType.图纸:
                    txt.text= configMgr.gameTextDic["11_9"].Replace("[text]", configMgr.GetCaseBlueprintVO(data[key]).ColorName); 
                    break;
                case FairRewardType.教材:
                    txt.text= configMgr.gameTextDic["11_10"].Replace("[text]", configMgr.GetTextbookVO(data[key]).ColorName); 
                    break;
            }
            index++;
        }
        // Blanks the labels left over: with 2 entries, only the third label is cleared.
        for(int i= data.Count; i < this.txtList.Count; i++)
        {
            txtList[i].text = "";
        }
    }

}
