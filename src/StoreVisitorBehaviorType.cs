public enum StoreVisitorBehaviorType
{
    /// <summary>
    /// Values are implicit, 0 to 6, so add new members only at the end to keep existing numbers.
    /// </summary>
    wait,
    payment,
    shopping,
    leave,
    passStore, // 路过小店
    visitCase, // 前往指定设施
    findNeed, // 寻找特定方位的设施
}
