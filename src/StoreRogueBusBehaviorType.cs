/// <summary>
/// Implicit values run 0 to 2, so a default value is wait, the first member.
/// </summary>
public enum StoreRogueBusBehaviorType
{
    wait,
    come,
    leave,
}
