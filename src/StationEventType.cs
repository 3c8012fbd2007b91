/// <summary>
/// stationEventInfo.eventType.
/// </summary>
public enum StationEventType
{
    normal = 1,
    shop = 2,
}
