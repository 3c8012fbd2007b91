/// <summary>
/// Stored as ints in ClerkData.dutyList; 0 means every duty in ClerkPreferenceEffectValueData_2002.
/// </summary>
public enum ClerkDutyType
{
    收银 = 1,
    补货 = 2,
    建造 = 3,
    搬运 = 4,
    剁手节_收银 = 5,
    剁手节_补货 = 6,
    剁手节_安保 = 7,
    剁手节_搞事 = 8,
}
