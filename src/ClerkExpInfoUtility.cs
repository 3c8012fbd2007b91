/// <summary>
/// Eight public integer constants with distinct values 1 to 8, usable as fixed type codes.
/// </summary>
public class ClerkExpInfoUtility
{
    public const int 收银一次 = 1;
    public const int 上架商品 = 2;
    public const int 补货一次 = 3;
    public const int 建造设施 = 4;
    public const int 搬运货物 = 5;
    public const int 出差归来 = 6;
    public const int 经理默认每天增加 = 7;
    public const int 参与头脑风暴获得的经验_需要发展路线解锁 = 8;
}
