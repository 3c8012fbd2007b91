/// <summary>
/// Mode of the station store screen.
/// </summary>
public enum StationReportCheckPointStoreType
{
    Transaction,
    Discard,
}
