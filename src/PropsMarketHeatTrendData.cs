/// <summary>
/// Pairs a day with a trend value as plain public fields.
/// </summary>
public class PropsMarketHeatTrendData : BaseVO
{
	public int day;

	public int trend;
}
