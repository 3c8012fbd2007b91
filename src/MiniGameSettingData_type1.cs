/// <summary>
/// 小游戏类型1
/// </summary>
public class MiniGameSettingData_type1 : EventData
{
    /// <summary>
    /// Each property stores its value in the EventData parameter store under a key equal to its own
    /// name.
    /// </summary>
    public BaseVO npcDA
    {
        get
        {
            return GetParameter<BaseVO>("npcDA");
        }
        set
        {
            SetParameter("npcDA", value);
        }
    }

    /// <summary>
    /// Stored under "speed"; the level table sets 600 or 800.
    /// </summary>
    public float speed
    {
        get
        {
            return GetParameter<float>("speed");
        }
        set
        {
            SetParameter("speed", value);
        }
    }
    public float limitTime
    {
        get
        {
            return GetParameter<float>("limitTime");
        }
        set
        {
            SetParameter("limitTime", value);
        }
    }
    public float respondRangeMax
    {
        get
        {
            return GetParameter<float>("respondRangeMax");
        }
        set
        {
            SetParameter("respondRangeMax", value);
        }
    }
    public float respondRangeMin
    {
        get
        {
            return GetParameter<float>("respondRangeMin");
        }
        set
        {
            SetParameter("respondRangeMin", value);
        }
    }
    public bool isShrink
    {
        get
        {
            // Unlike the other getters, isShrink reads through TryGetParameter, so a key that was
            // never set reads as false.
            if (!TryGetParameter("isShrink", out bool a)) a = false;
            return a;
        }
        set
        {
            SetParameter("isShrink", value);
        }
    }
}
