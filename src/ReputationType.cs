/// <summary>
/// Store reputation kinds, keys of GameData.storeReputationDic as int text; same blocks as
/// StoreReputationConditionType (1xx, 2xx, 3xx).
/// </summary>
public enum ReputationType
{
    经营类 = 1,
    市场类 = 2,
    社会类 = 3,
}
