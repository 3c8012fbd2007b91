/*
 * Loads a station event's destination, event type, dialog text, weight and repeat flag from JSON.
 * ResfrshConfigText reloads only the dialog.
 */
using LitJson;

public class StationEventInfoVO : BaseConfigVO
{
    public int destinationID;
    public StationEventType eventType;
    public string eventDialog;
    public int weight;
    public bool repeat;

    public override void EncodeJson(JsonData jsonData)
    {
        id = int.Parse(jsonData["id"].ToString());
        destinationID = int.Parse(jsonData["destinationID"].ToString());
        eventType = (StationEventType)int.Parse(jsonData["eventType"].ToString());
        eventDialog = jsonData["eventDialog"].ToString();
        weight = int.Parse(jsonData["weight"].ToString());
        // Only the exact text "1" sets repeat. Any other value, including "true", reads as false.
        repeat = jsonData["repeat"].ToString() == "1";
    }

    public override void ResfrshConfigText(JsonData jsonData) {
        eventDialog = jsonData["eventDialog"].ToString();
    }
}
