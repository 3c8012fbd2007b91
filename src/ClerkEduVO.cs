/*
 * Parses an education row: id, level, name and a base ability value; a text refresh re-reads only
 * the name.
 */
using UnityEngine;

public class ClerkEduVO : BaseConfigVO
{
    public string name;
    public int baseAbility;
    public int level;
    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        level = int.Parse(jsonData["level"].ToString());
        name = jsonData["name"].ToString();
        baseAbility = int.Parse(jsonData["baseAbility"].ToString());
    }

    public override void ResfrshConfigText(LitJson.JsonData jsonData)
    {
        name = jsonData["name"].ToString();
    }
}
