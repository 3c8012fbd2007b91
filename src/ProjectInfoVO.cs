/*
 * Loads a project entry from a JSON row: its type, NPC, dialogue and description texts, reward
 * string and a condition map. ResfrshConfigText refreshes only the four text fields.
 */
using System.Collections.Generic;
using LitJson;

public class ProjectInfoVO : BaseConfigVO {

    public ProjectType type;
    public Dictionary<int, int> condition;
    public int npcID;
    public string startTalk;
    public string finshTalk;
    public string targetText;
    public string descText;
    public string reward;

    public override void EncodeJson(JsonData jsonData) {
        id = int.Parse(jsonData["id"].ToString());
        type = (ProjectType)int.Parse(jsonData["type"].ToString());
        npcID = int.Parse(jsonData["npcID"].ToString());
        startTalk = jsonData["startTalk"].ToString();
        finshTalk = jsonData["finshTalk"].ToString();
        targetText = jsonData["targetText"].ToString();
        descText = jsonData["descText"].ToString();
        reward = jsonData["reward"].ToString();
        condition = new Dictionary<int, int>();
        // Condition is "key^value" pairs joined by '_', so "1^10_3^2" gives {1:10, 3:2}. There is
        // no absent marker, so every pair must parse. A repeated key makes Dictionary.Add throw.
        string[] strs = jsonData["condition"].ToString().Split('_');
        foreach (var item in strs) {
            string[] strings = item.Split('^');
            condition.Add(int.Parse(strings[0]), int.Parse(strings[1]));
        }
    }

    public override void ResfrshConfigText(JsonData jsonData) {
        startTalk = jsonData["startTalk"].ToString();
        finshTalk = jsonData["finshTalk"].ToString();
        targetText = jsonData["targetText"].ToString();
        descText = jsonData["descText"].ToString();
    }
}
