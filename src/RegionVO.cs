/*
 * Loads a region's name, base limit and a baseAdd map from JSON. ResfrshConfigText refreshes only
 * the name.
 */
using System.Collections.Generic;
using LitJson;

public class RegionVO : BaseConfigVO {

    public string name;
    public int baseLimit;
    public Dictionary<int, int> baseAdd;

    public override void EncodeJson(JsonData jsonData) {
        id = int.Parse(jsonData["id"].ToString());
        name = jsonData["name"].ToString();
        baseLimit = int.Parse(jsonData["baseLimit"].ToString());
        baseAdd = new Dictionary<int, int>();
        // baseAdd is "key,value" pairs joined by '|', so "1,5|2,8" gives {1:5, 2:8}. A repeated
        // key makes Dictionary.Add throw.
        string[] strs = jsonData["baseAdd"].ToString().Split('|');
        foreach (var item in strs) {
            string[] strings = item.Split(',');
            baseAdd.Add(int.Parse(strings[0]), int.Parse(strings[1]));
        }
    }

    public override void ResfrshConfigText(JsonData jsonData) {
        name = jsonData["name"].ToString();
    }
}
