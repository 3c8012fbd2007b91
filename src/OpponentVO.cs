/*
 * Loads an opponent's id, name and logo from a JSON row. ResfrshConfigText reloads only the name
 * and leaves the logo as it was.
 */
using LitJson;

public class OpponentVO : BaseConfigVO
{
    public string name;
    public string logo;

    public override void EncodeJson(JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        name = jsonData["name"].ToString();
        logo = jsonData["logo"].ToString();
    }

    public override void ResfrshConfigText(JsonData jsonData)
    {
        name = jsonData["name"].ToString();
    }
}
