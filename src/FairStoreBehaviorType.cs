/// <summary>
/// Behaviours of a fair store.
/// </summary>
public enum FairStoreBehaviorType
{
    activity,
}
