/// <summary>
/// Behaviours of a store clerk; wait (0) is the default.
/// </summary>
public enum StoreClerkBehaviorType
{
    wait,
    payment,
    shelves,
    dischargeCargo,
    buildingCase,
    buildingFrontCase,
    newGay,
    fire,
    startWork,
    stopWork,
    startTravel,
    overTravel,
    startFair,
    overFair,
    tired,
    rest,
    Lazy,
}
