/// <summary>
/// Part of the day, from DateTimeUtility.FormatMorningEvening.
/// </summary>
public enum DayTimeType
{
    dawn,
    dayTime,
    dusk,
    night,
}
