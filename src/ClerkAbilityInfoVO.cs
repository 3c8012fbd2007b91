/*
 * Parses an ability id and its display name; a text refresh re-reads only the name.
 */
using UnityEngine;

public class ClerkAbilityInfoVO : BaseConfigVO
{
    public string name;
    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        name = jsonData["name"].ToString();
    }

    public override void ResfrshConfigText(LitJson.JsonData jsonData)
    {
        name = jsonData["name"].ToString();
    }
}
