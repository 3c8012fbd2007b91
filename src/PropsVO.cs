/*
 * Loads a prop's prices, level, popularity, supplier data and audience breakdown from a JSON row.
 * It also offers display helpers: a name wrapped in a rich-text colour tag by level, and type and
 * supplier names and icon looked up through ConfigManager. ResfrshConfigText reloads only the
 * name.
 */
using System.Collections.Generic;
using LitJson;

public class PropsVO : BaseConfigVO {
    public string name;
    public string icon;
    public int cost;
    public int price;
    public int level;
    public Dictionary<int, int> audience;
    public int topAudienceType;
    public int totalAudience;
    public int supplierID;
    public int relation;
    public int signCost;
    public int pop;
    public int heat;

    public override void EncodeJson(JsonData jsonData) {
        id = int.Parse(jsonData["id"].ToString());
        name = jsonData["name"].ToString();
        icon = jsonData["icon"].ToString();
        level = int.Parse(jsonData["level"].ToString());
        pop = int.Parse(jsonData["pop"].ToString());
        heat = int.Parse(jsonData["heat"].ToString());
        cost = int.Parse(jsonData["cost"].ToString());
        price = int.Parse(jsonData["price"].ToString());
        supplierID = int.Parse(jsonData["supplierID"].ToString());
        relation = int.Parse(jsonData["relation"].ToString());
        signCost = int.Parse(jsonData["signCost"].ToString());
        audience = new Dictionary<int, int>();
        totalAudience = 0;
        int _count = 0;
        string _data = jsonData["audience"].ToString();
        // Audience is "type_count" pairs joined by ',', and "0" leaves the map empty with a total
        // of 0. topAudienceType follows the strictly largest count and becomes -1 when a later
        // count ties the current maximum. "1_30,2_50" ends at 2, "1_30,2_50,3_50" ends at -1, and
        // adding "4_60" restores it to 4. A repeated type throws.
        if (_data != "0") {
            string[] strs = _data.Split(',');
            foreach (var item in strs) {
                string[] strs_1 = item.Split('_');
                int type = int.Parse(strs_1[0]);
                int count = int.Parse(strs_1[1]);
                if (count > _count) {
                    topAudienceType = type;
                    _count = count;
                } else if (count == _count) {
                    topAudienceType = -1;
                }
                audience.Add(type, count);
                totalAudience += count;
            }
        }
    }

    public override void ResfrshConfigText(JsonData jsonData) {
        name = jsonData["name"].ToString();
    }

    /// <summary>
    /// Levels 1 to 3 each get their own colour. Any other level uses the level-1 colour.
    /// </summary>
    public string ColorName {
        get {
            switch (level) {
                case 1: return "<color=#00ff00>" + name + "</color>";
                case 2: return "<color=#00ffde>" + name + "</color>";
                case 3: return "<color=#ffcc00>" + name + "</color>";
                default: return "<color=#00ff00>" + name + "</color>";
            }
        }
    }

    /// <summary>
    /// Title IDs are the prop level plus 60, so level 2 reads title 62.
    /// </summary>
    public string TypeName {
        get {
            return BaseSingle<ConfigManager>.GetInstance().GetGameTitleVO(level+60).name;
        }
    }

    public string SupplierName {
        get {
            return BaseSingle<ConfigManager>.GetInstance().GetSupplierVO(supplierID).name;
        }
    }

    public string SupplierIcon {
        get {
            return BaseSingle<ConfigManager>.GetInstance().GetSupplierVO(supplierID).icon;
        }
    }
}
