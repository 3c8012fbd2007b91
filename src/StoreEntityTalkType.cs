/// <summary>
/// 交谈类型
/// </summary>
public class StoreEntityTalkType
{
    #region 店员
    /// <summary>
    /// 店员_单次触发_上班
    /// </summary>
    public const int 店员_单次触发_上班 = 1;
    /// <summary>
    /// 店员_单次触发_下班
    /// </summary>
    public const int 店员_单次触发_下班 = 2;
    /// <summary>
    /// 店员_重复触发_收货过程_从卡车上搬货
    /// </summary>
    public const int 店员_重复触发_收货过程_从卡车上搬货 = 3;
    /// <summary>
    /// 店员_重复触发_建造过程
    /// </summary>
    public const int 店员_重复触发_建造过程 = 4;

    /// <summary>
    /// 店员_重复触发_补货过程
    /// </summary>
    public const int 店员_重复触发_补货过程 = 5;
    /// <summary>
    /// 店员_单次触发_上架完成
    /// </summary>
    public const int 店员_单次触发_上架完成 = 6;
    /// <summary>
    /// 店员_单次触发_建造完成
    /// </summary>
    public const int 店员_单次触发_建造完成 = 7;
    /// <summary>
    /// 店员_单次触发_收银完成
    /// </summary>
    public const int 店员_单次触发_收银完成 = 8;
    /// <summary>
    /// 店员_单次触发_剁手节开始_店员出门
    /// </summary>
    public const int 店员_单次触发_剁手节开始_店员出门 = 9;
    #endregion

    #region 顾客
    /// <summary>
    /// 顾客_重复触发_在店内走路过程
    /// </summary>
    public const int 顾客_重复触发_在店内走路过程 = 10;
    /// <summary>
    /// 顾客_单次触发_购买到喜爱物品_商品喜爱度最高值与自身的顾客类型匹配
    /// </summary>
    public const int 顾客_单次触发_购买到喜爱物品_商品喜爱度最高值与自身的顾客类型匹配 = 11;
    /// <summary>
    /// 顾客_单次触发_购买到非喜爱物品_商品喜爱度最高值与自身的顾客类型不匹配
    /// </summary>
    public const int 顾客_单次触发_购买到非喜爱物品_商品喜爱度最高值与自身的顾客类型不匹配 = 12;
    /// <summary>
    /// 顾客_单次触发_出店
    /// </summary>
    public const int 顾客_单次触发_出店 = 13;
    /// <summary>
    /// 顾客_单次触发_排队时间过长导致扣好评后
    /// </summary>
    public const int 顾客_单次触发_排队时间过长导致扣好评后 = 14;
    /// <summary>
    /// 顾客_单次触发_没有买到商品导致扣好评后
    /// </summary>
    public const int 顾客_单次触发_没有买到商品导致扣好评后 = 15;
    /// <summary>
    /// 顾客_单次触发_访问非货架设施导致加了好评后
    /// </summary>
    public const int 顾客_单次触发_访问非货架设施导致加了好评后 = 16;
    /// <summary>
    /// 顾客_单次触发_访问非货架设施导致加了铜钱后
    /// </summary>
    public const int 顾客_单次触发_访问非货架设施导致加了铜钱后 = 17;
    #endregion
}
