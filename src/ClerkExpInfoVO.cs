/*
 * Parses an experience gain amount, with its name taken from the "备注" column.
 */
using UnityEngine;

public class ClerkExpInfoVO : BaseConfigVO
{
    public int addExp;
    public string name;
    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        addExp = int.Parse(jsonData["addExp"].ToString());
        name = jsonData["备注"].ToString();
    }
}
