/// <summary>
/// Ids of the clerkAbilityInfo table (eloq 1, speed 4, carry 5 are read by number in
/// StationTeamUPListItemUI). Declaration order is the order of FairClerkVO.ability; luck is last.
/// </summary>
public enum ClerkAbilityType
{
    eloq = 1, // 雄辩
    cashier = 2, // 收银
    restock = 3, // 补货
    speed = 4, // 速度
    carry = 5, // 搬运
    build = 6, // 建造
    luck = 7, // 运气, a team value
}
