/*
 * Holds app-wide settings as static fields: camera size limits, debug switches, time spans and
 * daily opening hours in seconds, tint colors and save file paths. Most are mutable statics set
 * once when the class is first used, so values read from Screen or Application are captured at
 * that moment. Save file paths are rebuilt on every call from IsDebug and the cached persistent
 * data path.
 */
using UnityEngine;

public class GameConst
{
    //////////////// APP消息///////////////
    public static string AppName = "gqxd";
    /// <summary>
    /// Built once at static initialization, so a later change to AppName does not update this
    /// prefix.
    /// </summary>
    public static string AppPrefix = AppName + "_";
    public static string Vision = "v1.03.1a";

    /// <summary>
    /// 每秒平均帧数
    /// </summary>
    public static int FRAME_RATE = 60;
    //---------------------UI----分辨率相关------
    /// <summary>
    /// 视角最小视野
    /// </summary>
    public static float OrthographicMinSize = 2f;
    /// <summary>
    /// 视角最大视野
    /// </summary>
    public static float OrthographicMaxSize = 12f;
    /// <summary>
    /// 中点，用于与touch坐标对齐
    /// </summary>
    public static Vector3 HalfScreenSize = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
    /// <summary>
    /// 水平视角1
    /// </summary>
    public static Vector3 ParallelX = new Vector3(90, 0, 0);
    /// <summary>
    /// 水平视角2
    /// </summary>
    public static Vector3 Parallel45 = new Vector3(30, -45, 0);
    /// <summary>
    /// 测试版
    /// </summary>
    public static bool IsDebug = false;
    /// <summary>
    /// 测试开关
    /// </summary>
    public static bool IsOpenIll = false;

    public static int MINIMAP_UPDATE_FRAME = 15;

    public static Vector3 sceenCenter;//屏幕中点

    /// <summary>
    /// Spans in seconds: a day is 24 * 3600 = 86400, a week is 7 days, a month is taken as 30 days
    /// (2592000), and a season as 90 days.
    /// </summary>
    public const int OneDaySec = 86400;
    public const int OneHourSec = 3600;
    public const int OneMinuterSec = 60;
    public const int OneWeekSec = 604800;
    public const int OneMonthSec = 2592000;
    public const int OneSeasonSec = 90 * 24 * 60 * 60;//一个季节7776000秒

    public static int realYear;
    public static int realMonth;
    public static int realDay;

    /// <summary>
    /// Channels are written as 0–255 values divided by 255, because Unity colors use 0–1
    /// components.
    /// </summary>
    public static Color nightColor = new Color(14f / 255, 55f / 255, 150f / 255, 0.6f);
    public static Color dawnColor = new Color(43f / 255, 153f / 255, 215f / 255, 0.6f);
    public static Color duskColor = new Color(214f / 255, 105f / 255, 43f / 255, 0.6f);
    public static Color calendarColor = new Color(5f / 255, 135f / 255, 0f / 255, 1f);
    public static Color blueColor = new Color(63f / 255, 120f / 255, 221f / 255, 1f);

    /// <summary>
    /// Four days in seconds: 4 * 86400 = 345600.
    /// </summary>
    public static int metroOpenTime = 4 * 24 * 3600;

    /// <summary>
    /// Clock times are seconds from the start of a day, for example 6 * 3600 = 21600 for six
    /// o'clock and 23 * 3600 = 82800 for closing.
    /// </summary>
    public static int storeOpenTime = 6 * 3600;
    public static int storeCloseTime = 23 * 3600;

    public static int fairStartTime = 9 * 3600;
    public static int fairOverTime = 21 * 3600;

    /// <summary>
    /// Cached when the class is first touched; the path getters below build on this copy.
    /// </summary>
    public static string persistentDataPath = Application.persistentDataPath; //存档路径

    public static string GLOBAL_DATA_URL
    {
        get
        {
            // IsDebug is read on each access, so debug and release keep separate global save files
            // and toggling the flag switches files.
            return IsDebug ? persistentDataPath + "/globalData_de.sv" : persistentDataPath + "/globalData_re.sv";
        }
    }

    public static string GetGamedataPath(int index)
    {
        // For slot 2 in release mode this gives persistentDataPath + "/gameData_re_2.sv".
        return IsDebug ? persistentDataPath + "/gameData_de_" + index + ".sv" : persistentDataPath + "/gameData_re_" + index + ".sv";
    }



    public static string LOCAL_URL
    {
        get
        {
            // A jar:file URL into the assets folder inside the application archive, the form Unity
            // uses to reach packed files on Android.
            return "jar:file://" + Application.dataPath + "!/assets/";
        }
    }
}
