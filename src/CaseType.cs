/// <summary>
/// CaseVO.subtype: the building list's tab ids 1-3 (tab 2 has no name in the code).
/// </summary>
public enum CaseType
{
    货架 = 1,
    特殊 = 3,
}
