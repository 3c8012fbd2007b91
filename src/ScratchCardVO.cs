/*
 * Loads a scratch card's name, icon, info text, cost, drop ID and condition from a JSON row, with
 * no further parsing. ResfrshConfigText reloads only the name and the info text.
 */
using LitJson;

public class ScratchCardVO : BaseConfigVO
{
    public string name;
    public string icon;
    public string info;
    public int cost;
    public int dropID;
    public int condition;
    public override void EncodeJson(JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        name = jsonData["name"].ToString();
        icon = jsonData["icon"].ToString();
        info = jsonData["info"].ToString();
        cost = int.Parse(jsonData["cost"].ToString());
        dropID = int.Parse(jsonData["dropID"].ToString());
        condition= int.Parse(jsonData["condition"].ToString());
    }

    public override void ResfrshConfigText(JsonData jsonData) {
        name = jsonData["name"].ToString();
        info = jsonData["info"].ToString();
    }
}
