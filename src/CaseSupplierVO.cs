/// <summary>
/// Parses one supplier row: id, name, an NPC name taken from the "name_1" column, icon and a
/// location number; a text refresh re-reads only the two names.
/// </summary>
public class CaseSupplierVO : BaseConfigVO
{
    public string name;
    public string npcName;
    public string icon;
    public int location;

    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        name = jsonData["name"].ToString();
        npcName = jsonData["name_1"].ToString();
        icon = jsonData["icon"].ToString();
        location = int.Parse(jsonData["location"].ToString());
    }

    public override void ResfrshConfigText(LitJson.JsonData jsonData)
    {
        name = jsonData["name"].ToString();
        npcName = jsonData["name_1"].ToString();
    }
}
