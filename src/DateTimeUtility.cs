using System;
using System.Collections.Generic;

/// <summary>
/// 游戏时间格式化。游戏时间是从第 0 天 0:00 起的秒数（一天 86400 秒）。
/// </summary>
public class DateTimeUtility
{
    public const int SECONDS_OF_DAY = 86400;

    /// <summary>
    /// Year, month and day of the game calendar, counting 30-day months and 12-month years from
    /// year 1 month 1 day 1: 0 gives "1年1月1日", 31 days gives "1年2月2日".
    /// </summary>
    public static string FormatDate(int time)
    {
        int day = Math.Max(0, time) / SECONDS_OF_DAY;
        int year = day / 360 + 1;
        int month = day % 360 / 30 + 1;
        int date = day % 30 + 1;
        return year + "年" + month + "月" + date + "日";
    }

    /// <summary>
    /// Time of day with seconds, "HH:mm:ss".
    /// </summary>
    public static string FormatTime(int time)
    {
        int sec = DayTime(time);
        return (sec / 3600).ToString("00") + ":" + (sec % 3600 / 60).ToString("00") + ":" + (sec % 60).ToString("00");
    }

    /// <summary>
    /// Time of day as a clock, "HH:mm": 100800 (day 1, 4:00) gives "04:00".
    /// </summary>
    public static string FormatTime2(int time)
    {
        int sec = DayTime(time);
        return (sec / 3600).ToString("00") + ":" + (sec % 3600 / 60).ToString("00");
    }

    /// <summary>
    /// A duration in days, hours and minutes, leaving out zero parts: 172800 gives "2天",
    /// 93600 gives "1天2小时", 1800 gives "30分钟".
    /// </summary>
    public static string FormatTime6(int time)
    {
        time = Math.Max(0, time);
        int day = time / SECONDS_OF_DAY;
        int hour = time % SECONDS_OF_DAY / 3600;
        int minute = time % 3600 / 60;
        string str = "";
        if (day > 0) str += day + "天";
        if (hour > 0) str += hour + "小时";
        if (minute > 0) str += minute + "分钟";
        if (str == "") str = (time % 60) + "秒";
        return str;
    }

    /// <summary>
    /// Part of the day by the hour: 5:00-7:59 dawn, 8:00-16:59 daytime, 17:00-19:59 dusk, the
    /// rest night.
    /// </summary>
    public static DayTimeType FormatMorningEvening(int time)
    {
        int hour = DayTime(time) / 3600;
        if (hour >= 5 && hour < 8) return DayTimeType.dawn;
        if (hour >= 8 && hour < 17) return DayTimeType.dayTime;
        if (hour >= 17 && hour < 20) return DayTimeType.dusk;
        return DayTimeType.night;
    }

    private static int DayTime(int time)
    {
        int sec = time % SECONDS_OF_DAY;
        if (sec < 0) sec += SECONDS_OF_DAY;
        return sec;
    }
}
