/*
 * Describes a store skin and tracks its unlock. The raw condition string read from JSON becomes a
 * condition object only when RegisterCondition runs. When that condition is reached, the skin is
 * granted through GlobalDataManager and the listener is removed. IsLock checks GlobalDataManager's
 * unlocked list by id, and ResfrshConfigText reloads the display texts.
 */
using LitJson;

public class StoreSkinVO : BaseConfigVO {

    public string name;
    public string assets;
    public string desc;
    public string conditionDesc;
    public string condition;

    public DynamicConditionData condDA;

    public override void EncodeJson(JsonData jsonData) {
        id = int.Parse(jsonData["id"].ToString());
        name = jsonData["name"].ToString();
        assets = jsonData["assets"].ToString();
        condition = jsonData["condition"].ToString();
        desc = jsonData["desc"].ToString();
        conditionDesc = jsonData["conditionDesc"].ToString();
    }

    public override void ResfrshConfigText(JsonData jsonData) {
        name = jsonData["name"].ToString();
        desc = jsonData["desc"].ToString();
        conditionDesc = jsonData["conditionDesc"].ToString();
    }

    public bool IsLock {
        get {
            return !BaseSingle<GlobalDataManager>.GetInstance().UnLockStoreSkinList.Contains(id);
        }
    }

    /// <summary>
    /// Creates the condition object from the condition string on the first call and reuses it
    /// afterwards. It then starts the condition and listens for it being reached.
    /// </summary>
    public void RegisterCondition() {
        if (condDA == null) {
            condDA = BaseConditionData.GetConditionData(condition) as StoreSkinConditionData;
        }
        condDA.RegisterCondition();
        condDA.onReachCondition.AddListener(OnReachConditionHandle);
    }

    public void UnRegisterCondition() {
        if (condDA != null) {
            condDA.UnRegisterCondition();
            condDA.onReachCondition.RemoveListener(OnReachConditionHandle);
        }
    }

    /// <summary>
    /// Grants the skin, then unregisters, so each registration grants it at most once.
    /// </summary>
    void OnReachConditionHandle(EventData e) {
        BaseSingle<GlobalDataManager>.GetInstance().GetStoreSkin(id);
        UnRegisterCondition();
    }

}
