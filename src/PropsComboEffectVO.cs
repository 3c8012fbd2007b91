/*
 * Holds a combo effect, its currency cost and a condition value read from JSON. GetCostValue
 * adjusts the cost with modifiers supplied by StoreEffectExecuteManager.
 */
using LitJson;
using UnityEngine;

public class PropsComboEffectVO : BaseConfigVO {

    public BaseEffectData effect;
    public StoreCurrencyData cost;
    public int condition;

    public override void EncodeJson(JsonData jsonData) {
        id = int.Parse(jsonData["id"].ToString());
        condition = int.Parse(jsonData["condition"].ToString());
        effect = new BaseEffectData();
        effect.EncodeEffectValue(jsonData["effect"].ToString());
        cost = new StoreCurrencyData(jsonData["cost"].ToString());
    }

    public StoreCurrencyType GetCostType() {
        return cost.type;
    }

    /// <summary>
    /// The manager fills a flat addition and a rate. The cost is value times (1 + rate), truncated,
    /// plus the addition, and never less than 1. For example, value 100, rate -0.2 and addition -5
    /// give 80 - 5 = 75.
    /// </summary>
    public int GetCostValue() {
        int num = 0;
        float num2 = 0;
        BaseSingle<StoreEffectExecuteManager>.GetInstance().Get组合商品时需要的经费变化(ref num, ref num2);
        num = ((int)(cost.value * (1 + num2))) + num;
        num = Mathf.Max(1, num);
        return num;
    }
}
