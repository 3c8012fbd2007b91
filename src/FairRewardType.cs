/// <summary>
/// Keys of fair reward maps (FairManager writes "1" money, "2" coins, "3" case,
/// "4" finance card, "5" floor theme, "6" blueprint, "7" textbook).
/// </summary>
public enum FairRewardType
{
    金钱 = 1,
    铜币 = 2,
    设施 = 3,
    财务卡 = 4,
    主题 = 5,
    图纸 = 6,
    教材 = 7,
}
