/*
 * Parses a clerk attribute row: major, description, one float per ability and whether the row may
 * be picked at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClerkAttribVO : BaseConfigVO
{
    public string major;
    public string desc;
    public Dictionary<ClerkAbilityType, float> attrivDic;
    public float totalAttriv;
    //是否可以随机挑选技能的出现
    public bool isRandom;
    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        major = jsonData["major"].ToString();
        desc = jsonData["desc"].ToString();

        attrivDic = new Dictionary<ClerkAbilityType, float>();
        totalAttriv = 0;
        float tempValue;
        string key;
        // Each ClerkAbilityType except luck is read from the column named exactly like the enum
        // value, so attrivDic has no luck key.
        foreach (ClerkAbilityType caType in System.Enum.GetValues(typeof(ClerkAbilityType)))
        {
            if (caType == ClerkAbilityType.luck)
            {
                continue;
            }
            key = caType.ToString();
            tempValue = float.Parse(jsonData[key].ToString());
            attrivDic.Add(caType, tempValue);
            // totalAttriv is the sum of the values read, e.g. 2, 3 and 5 give 10.
            totalAttriv += tempValue;
        }

        // Only the exact string "1" counts as true.
        isRandom = (jsonData["isRandom"].ToString() == "1");
    }

    public override void ResfrshConfigText(LitJson.JsonData jsonData)
    {
        major = jsonData["major"].ToString();
        desc = jsonData["desc"].ToString();
    }
}
