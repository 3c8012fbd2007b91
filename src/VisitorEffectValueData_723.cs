using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads "ID_Probability_Lv" and, with the given percent chance, stores a random idea of that level
/// under the visitor's "idea" key.
/// </summary>
public class VisitorEffectValueData_723 : VisitorEffectValueData
{
    private int chance;
    private int ideaLv;
    public override void EncodeString(string str)
    {
        //ID_Probability_Lv
        string[] strs = str.Split('_');
        triggerID = int.Parse(strs[0]);
        str = strs[1];
        int index = str.IndexOf('%');
        if (index != -1)
        {
            str = str.Remove(index, 1);
        }
        // The chance stays a whole percent, not a fraction, so "30%" or "30" passes 30 of the 100
        // possible rolls.
        chance = int.Parse(str);
        ideaLv = int.Parse(strs[2]);
    }
    public override void ExecuteEffect(StoreVisitorEntityData svEtyDA)
    {
        if (UnityEngine.Random.Range(0, 100) < chance)
        {
            // The level's list is copied, and Random.Range's exclusive upper bound keeps the index
            // within range. The list must not be empty.
            List<IdeaVO> idList = new List<IdeaVO>(ConfigManager.GetInstance().GetIdeaListWithLevel(ideaLv));
            svEtyDA.SetExecuteData("idea", idList[UnityEngine.Random.Range(0, idList.Count)]);
        }
    }
}
