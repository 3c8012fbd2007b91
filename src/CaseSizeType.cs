/// <summary>
/// Matched by name against CaseVO.size ("n" inside, "s" storefront); values unused.
/// </summary>
public enum CaseSizeType
{
    n,
    s,
}
