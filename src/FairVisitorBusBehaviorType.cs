/// <summary>
/// Behaviours of the fair visitor bus.
/// </summary>
public enum FairVisitorBusBehaviorType
{
    visitorBus,
}
