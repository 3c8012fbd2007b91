/// <summary>
/// Behaviours of a fair visitor (sibling of StoreVisitorBehaviorType); wait is the default.
/// </summary>
public enum FairVisitorBehaviorType
{
    wait,
    payment,
    shopping,
    leave,
    getDown,
}
