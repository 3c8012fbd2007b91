/*
 * Loads a scene's name, position, icon, type, asset, unlock condition, unlock text and showScene
 * value from a JSON row. Values are stored as raw strings or parsed integers, with no further
 * splitting. ResfrshConfigText reloads only the name and the unlock text.
 */
using LitJson;

public class SceneVO : BaseConfigVO
{
    public string name;
    public string pos;
    public string icon;
    public int type;
    public string assets;
    public int condition;
    public string unlockText;
    public string showScene;

    public override void EncodeJson(JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        name = jsonData["name"].ToString();
        pos = jsonData["pos"].ToString();
        icon = jsonData["icon"].ToString();
        type = int.Parse(jsonData["type"].ToString());
        assets = jsonData["assets"].ToString();
        condition = int.Parse(jsonData["condition"].ToString());
        unlockText = jsonData["unlockText"].ToString();
        showScene = jsonData["showScene"].ToString();
    }
    public override void ResfrshConfigText(JsonData jsonData)
    {
        name = jsonData["name"].ToString();
        unlockText = jsonData["unlockText"].ToString();
    }
}
