/*
 * Loads a station budget entry's name, budget, added item count and condition, plus a
 * checkPointNum pair, from JSON. ResfrshConfigText reloads only the name.
 */
using LitJson;
using UnityEngine;

public class StationBudgetInfoVO : BaseConfigVO
{
    public string name;
    public int budget;
    public int addItemCount;
    public Vector2Int checkPointNum;
    public int condition;

    public override void EncodeJson(JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        name = jsonData["name"].ToString();
        budget = int.Parse(jsonData["budget"].ToString());
        addItemCount = int.Parse(jsonData["addItemCount"].ToString());
        condition = int.Parse(jsonData["condition"].ToString());
        // checkPointNum is "x^y", so "3^6" gives (3, 6). Fewer than two parts, or a non-integer
        // part, throws.
        string[] strs = jsonData["checkPointNum"].ToString().Split('^');
        checkPointNum = new Vector2Int(int.Parse(strs[0]), int.Parse(strs[1]));
    }

    public override void ResfrshConfigText(JsonData jsonData) {
        name = jsonData["name"].ToString();
    }
}
