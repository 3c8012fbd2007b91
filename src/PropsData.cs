/// <summary>
/// Holds a count and a price as plain public fields.
/// </summary>
public class PropsData : BaseVO
{
	public int count;

	public int price;
}
