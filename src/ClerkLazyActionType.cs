/// <summary>
/// What a lazy clerk does (effect 2003 payload).
/// </summary>
public enum ClerkLazyActionType
{
    抽烟 = 1,
}
