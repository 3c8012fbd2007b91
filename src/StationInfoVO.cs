/*
 * Loads a destination's name, description, type, shop count, weight and six scores (security,
 * traffic, education, culture, trade and resource) from a JSON row as plain integers. Every
 * numeric column goes through int.Parse, so non-integer text stops loading with an exception.
 * ResfrshConfigText reloads only the name and description.
 */
using LitJson;

public class StationInfoVO : BaseConfigVO
{
    public string destinationName;
    public int security;
    public int traffic;
    public int education;
    public int culture;
    public int trade;
    public int resource;
    public int weight;
    public string desc;
    public int shopCount;
    public int type;
    public override void EncodeJson(JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        destinationName = jsonData["destinationName"].ToString();
        security = int.Parse(jsonData["security"].ToString());
        traffic = int.Parse(jsonData["traffic"].ToString());
        education = int.Parse(jsonData["education"].ToString());
        culture = int.Parse(jsonData["culture"].ToString());
        trade = int.Parse(jsonData["trade"].ToString());
        resource = int.Parse(jsonData["resource"].ToString());
        weight = int.Parse(jsonData["weight"].ToString());
        desc = jsonData["desc"].ToString();
        type = int.Parse(jsonData["type"].ToString());
        shopCount = int.Parse(jsonData["shopCount"].ToString());
    }

    public override void ResfrshConfigText(JsonData jsonData) {
        destinationName = jsonData["destinationName"].ToString();
        desc= jsonData["desc"].ToString();
    }
}
