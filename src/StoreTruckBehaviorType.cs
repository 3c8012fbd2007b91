/// <summary>
/// Implicit values run 0 to 3, so an unset value reads as wait.
/// </summary>
public enum StoreTruckBehaviorType
{
    wait, // wait离开楼层的时候转移到outside
    come,
    leave,
    stocking, // 补货行为
}
