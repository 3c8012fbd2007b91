/// <summary>
/// Shared base of the parsed effect values; it declares no members of its own.
/// </summary>
public class EffectValueData : BaseVO
{
}
