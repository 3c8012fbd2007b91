/*
 * Parses an HP gain amount, with its name taken from the "备注" column.
 */
using UnityEngine;

public class ClerkHpInfoVO : BaseConfigVO
{
    public int addHP;
    public string name;
    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        addHP = int.Parse(jsonData["addHP"].ToString());
        name = jsonData["备注"].ToString();
    }
}
