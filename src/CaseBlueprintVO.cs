/*
 * Parses one blueprint config row from LitJson data into typed fields, with cost and effect handed
 * to their own data classes for parsing. The final cost combines the configured cost with
 * adjustments from StoreEffectExecuteManager. ColorName wraps the name in a rich-text color tag
 * chosen by level.
 */
using UnityEngine;

public class CaseBlueprintVO : BaseConfigVO
{
    public string name;
    public string icon;
    public string desc;
    public int maintain;
    public int caseType;
    public StoreCurrencyData cost;
    public BaseEffectData effect;
    public int productPrice;
    public string showEffText;
    public int level;
    /// <summary>
    /// Every numeric field goes through int.Parse, so a missing key or a non-numeric value throws
    /// and leaves the object partly filled.
    /// </summary>
    public override void EncodeJson(LitJson.JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        name = jsonData["name"].ToString();

        icon = jsonData["icon"].ToString();
        desc = jsonData["desc"].ToString();

        maintain = int.Parse(jsonData["maintain"].ToString());
        cost = new StoreCurrencyData(jsonData["cost"].ToString());
        productPrice = int.Parse(jsonData["productPrice"].ToString());
        effect = new BaseEffectData();
        effect.EncodeEffectValue(jsonData["effect"].ToString());
        showEffText = jsonData["showEffText"].ToString();
        caseType = int.Parse(jsonData["caseType"].ToString());
        level = int.Parse(jsonData["level"].ToString());
    }

    /// <summary>
    /// Re-reads only name, desc and showEffText; cost, effect and the numbers stay as parsed.
    /// </summary>
    public override void ResfrshConfigText(LitJson.JsonData jsonData)
    {
        name = jsonData["name"].ToString();
        desc = jsonData["desc"].ToString();
        showEffText = jsonData["showEffText"].ToString();
    }


    public StoreCurrencyType GetCostType()
    {
        return cost.type;
    }

    /// <summary>
    /// Applies a proportional and a flat change, e.g. cost 100, per 0.5 and value -10 give
    /// (int)(100*1.5)-10 = 140; the result is never below 1.
    /// </summary>
    public int GetCostValue()
    {
        int value = 0;
        float per = 0;
        BaseSingle<StoreEffectExecuteManager>.GetInstance().Get改造设施需要的经费变化(ref value, ref per);
        value = (int)(cost.value * (1 + per)) + value;
        value = Mathf.Max(value, 1);
        return value;
    }

    public string ColorName
    {
        get
        {
            switch (level)
            {
                case 1:
                    return "<color=#00ff00>"
                    + name + "</color>";
                case 2:
                    return "<color=#00ffde>"
                    + name + "</color>";
                case 3:
                    return "<color=#ffcc00>"
                    + name + "</color>";
            }
            return "<color=#00ff00>" + name + "</color>";
        }
    }
}
