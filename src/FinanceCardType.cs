/// <summary>
/// financeCard.type.
/// </summary>
public enum FinanceCardType
{
    开源卡 = 1,
    节流卡 = 2,
    活动卡 = 3,
}
