/// <summary>
/// scene.type, as BuildingEntity and GameController read it.
/// </summary>
public enum SceneType
{
    store = 1,
    talentMarket = 2,
    supplier = 3,
    caseSupplier = 4,
    station = 5,
    illustrations = 7,
    newsstand = 8,
}
