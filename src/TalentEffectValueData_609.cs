/*
 * Parses a scene ID and appends it to GameManager's OpenSceneList when executed.
 */
using UnityEngine;

public class TalentEffectValueData_609:TalentEffectValueData
{
    public int sceneID;
    public override void EncodeString(string str)
    {
        //增开的场景ID
        sceneID = int.Parse(str);
    }
    public override void ExecuteEffect()
    {
        GameManager.GetInstance().OpenSceneList.Add(sceneID);
    }
}
