/// <summary>
/// Four kinds have values 1 to 4, so zero, the default value, names none.
/// </summary>
public enum VisitorType
{
    儿童 = 1,
    老人 = 2,
    女性 = 3,
    男性 = 4,
}
