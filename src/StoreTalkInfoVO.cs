/*
 * Loads a store talk line's trigger, weight and content from a JSON row. ResfrshConfigText reloads
 * only the content text.
 */
using LitJson;

public class StoreTalkInfoVO : BaseConfigVO
{
    public int trigger;
    public int weight;
    public string content;
    public override void EncodeJson(JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        trigger = int.Parse(jsonData["trigger"].ToString());
        weight = int.Parse(jsonData["weight"].ToString());
        content = jsonData["content"].ToString();
    }

    public override void ResfrshConfigText(JsonData jsonData) {
        content = jsonData["content"].ToString();
    }
}
