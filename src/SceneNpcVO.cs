/*
 * Loads a scene NPC's two names, icon, type, location and condition from JSON. The "name_1" column
 * feeds npcName. ResfrshConfigText reloads both names.
 */
using LitJson;

public class SceneNpcVO : BaseConfigVO
{
    public string name;
    public string npcName;
    public SceneNpcType type;
    public int location;
    public string icon;
    public int condition;
    public override void EncodeJson(JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        name = jsonData["name"].ToString();
        npcName = jsonData["name_1"].ToString();
        icon = jsonData["icon"].ToString();
        type = (SceneNpcType)int.Parse(jsonData["type"].ToString());
        location= int.Parse(jsonData["location"].ToString());
        condition= int.Parse(jsonData["condition"].ToString());
        // A name of "0" means no name and is stored as an empty string. ResfrshConfigText applies
        // the same rule, so the two methods agree.
        if (name == "0") {
            name = "";
        }

    }

    public override void ResfrshConfigText(JsonData jsonData) {
        name = jsonData["name"].ToString();
        npcName = jsonData["name_1"].ToString();
        if (name == "0")
        {
            name = "";
        }
    }
}
