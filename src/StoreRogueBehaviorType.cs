/// <summary>
/// Its single member, wait, is implicitly zero, so every default value is wait.
/// </summary>
public enum StoreRogueBehaviorType
{
    wait,
}
