public enum StoreProductType
{
    /// <summary>
    /// Values start at 3 and skip 5, so default 0 matches no member.
    /// </summary>
    签约商品prop = 3,
    设施case = 4, //子类型：1-99 设施 case, 100-199 货架 shelf, 200-299 家电设施 electricityCase, 300-399 需要前台监控的设施
    主题企划书theme = 6,
    教材textbook = 7,
    设计图blueprint = 8,
    创意idea = 9,
    财务卡financeCard = 10,
    // Named only by tip switches (StationReportCheckPointStoreUI, RecoveryUI); values follow the others.
    消耗品 = 11,
    停留 = 12,
    出站 = 13,
    组队 = 14,
    屏障barrier = 15,
}
