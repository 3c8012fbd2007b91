/// <summary>
/// Case ids that free mode puts on sale at case supplier 1 (FreeModeManager).
/// </summary>
public enum GameCaseType
{
    MasterMind = 2,
    FLOC = 3,
    CaseE = 4,
    CaseB = 5,
    LOCK2 = 6,
    Watch = 7,
    LieDetector2 = 8,
}
