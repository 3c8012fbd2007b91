/*
 * Loads a train's name, level, code, weight and icon from JSON. The cost string goes to the
 * StoreCurrencyData constructor. ResfrshConfigText reloads only the train name.
 */
using LitJson;

public class StationTrainInfoVO : BaseConfigVO
{
    public string trainName;
    public int level;
    public StoreCurrencyData cost;
    public string trainCode;
    public int weight;
    public string icon;

    public override void EncodeJson(JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        trainName = jsonData["trainName"].ToString();
        level = int.Parse(jsonData["level"].ToString());
        trainCode = jsonData["trainCode"].ToString();
        weight = int.Parse(jsonData["weight"].ToString());
        cost = new StoreCurrencyData(jsonData["cost"].ToString());
        icon= jsonData["icon"].ToString();
    }

    public override void ResfrshConfigText(JsonData jsonData) {
        trainName = jsonData["trainName"].ToString();
    }
}
