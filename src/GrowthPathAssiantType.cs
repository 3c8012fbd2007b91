/// <summary>
/// clerkExpInfo ids of growth-path bonuses.
/// </summary>
public enum GrowthPathAssiantType
{
    创意至上 = 8,
}
