/// <summary>
/// Answers activity checks with two fixed holiday switches and a daily ticket test, which compares
/// a day number saved under YXHD with GameManager's current day.
/// </summary>
public class ActivityManager : BaseSingle<ActivityManager>
{
    GameManager gameMgr;
    public ActivityManager()
    {
        gameMgr = BaseSingle<GameManager>.GetInstance();
    }

    /// <summary>
    /// 圣诞节活动
    /// </summary>
    public bool IsXmas
    {
        get {
            return false;
        }
    }
    /// <summary>
    /// 是否元宵活动开启
    /// </summary>
    public bool IsNewYear
    {
        get {
            return true;
        }
    }
    /// <summary>
    /// 元宵门票__日常
    /// </summary>
    /// <returns></returns>
    public bool Has元宵门票()
    {
        if (gameMgr.TryGetGamePrefs("YXHD", out int str)) {
            // A value saved on another day is deleted, so the ticket lasts only for the day it was
            // saved.
            if (str != gameMgr.GetCurrDay())
            {
                gameMgr.RemoveGamePrefs("YXHD");
                return false;
            }
            return true;
        }
        return false;
    }
}
