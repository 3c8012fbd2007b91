/// <summary>
/// Which column of the trade screen an item sits in.
/// </summary>
public enum StationReportCheckPointStoreItemSide
{
    left,
    right,
}
