/// <summary>
/// case.type: 1-12 pick the function class in BaseStoreCaseFunctionData; the rest are
/// the types those classes give themselves. unkonw (0) means no function.
/// </summary>
public enum StoreCaseFunctionType
{
    unkonw = 0,
    shelf = 1,
    portableCounter = 2,
    fixedCounter = 3,
    autoCounter = 4,
    entrance = 5,
    gate = 6,
    fishPond = 7,
    ttreatment = 8,
    roulette = 9,
    arbitraryGate = 10,
    smoking = 11,
    lounge = 12,
    counter = 13,
    wxCounter = 14,
    autoShelf = 15,
    entertainmentCase = 16,
    gamblingCase = 17,
    smokingCase = 18,
    clerkLounge = 19,
}
