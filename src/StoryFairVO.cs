/*
 * Loads a fair's supplier, cost, popularity limits, task text, four reward strings, opponent
 * lineups and prop list from JSON. GetOpponentClerk turns an opponent's stored clerk IDs into
 * FairClerkVO entries through ConfigManager, so EncodeJson must run first.
 */
using System.Collections.Generic;
using LitJson;

public class StoryFairVO : BaseConfigVO
{
    public int supplierID;
    public int cost;
    public Dictionary<int, List<int>> oppDic;
    public Dictionary<int,string> rewardDic;
    public List<int> propsList;
    public int popMax;
    public int popInit;
    public string taskContentText;

    public override void EncodeJson(JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        supplierID = int.Parse(jsonData["supplierID"].ToString());
        cost = int.Parse(jsonData["cost"].ToString());
        popMax = int.Parse(jsonData["popMax"].ToString());
        popInit = int.Parse(jsonData["popInit"].ToString());
        taskContentText = jsonData["taskContentText"].ToString();
        rewardDic = new Dictionary<int, string>();
        // The columns "reward1" to "reward4" are stored under keys 1 to 4.
        for (int i = 1; i <= 4; i++)
        {
            rewardDic.Add(i, jsonData["reward"+i].ToString());
        }
        oppDic = new Dictionary<int, List<int>>();
        // Opponents are "oppID,clerk^clerk" joined by '|', so "2,11^12" maps opponent 2 to clerks
        // [11, 12]. A repeated opponent ID throws.
        string[] oppStrs = jsonData["opponent"].ToString().Split('|');
        List<int> oppList;
        string[] strs;
        foreach (var item in oppStrs)
        {
            strs = item.Split(',');
            oppList = new List<int>();
            oppDic.Add(int.Parse(strs[0]), oppList);
            strs = strs[1].Split('^');
            foreach (var item2 in strs)
            {
                oppList.Add(int.Parse(item2));
            }
        }
        propsList = new List<int>();
        // props has no absent marker, so every ',' part must be an integer.
        string[] propsStrs = jsonData["props"].ToString().Split(',');
        foreach (var item in propsStrs)
        {
            propsList.Add(int.Parse(item));
        }
    }

    public override void ResfrshConfigText(JsonData jsonData) {
        taskContentText = jsonData["taskContentText"].ToString();
    }
    public List<FairClerkVO> GetOpponentClerk(int oppID) {
        List<FairClerkVO> fairClerkVOList = new List<FairClerkVO>();
        // An oppID that is not in oppDic makes the indexer throw KeyNotFoundException.
        foreach (var item in oppDic[oppID]) {
            fairClerkVOList.Add(BaseSingle<ConfigManager>.GetInstance().GetFairClerkVO(item));
        }
        return fairClerkVOList;
    }
}
