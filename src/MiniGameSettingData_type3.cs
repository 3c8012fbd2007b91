/*
 * Typed settings for a two-NPC mini-game: left and right NPC data, a time limit, and min/max pairs
 * for a round count and a target value. Each property reads or writes a named entry through
 * EventData's GetParameter/SetParameter, so the string key is what links a setter to its getter.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGameSettingData_type3 : EventData {
    public BaseVO npcDA_left {
        get { return GetParameter<BaseVO>("npcDA_left"); }
        set { SetParameter("npcDA_left", value); }
    }

    public BaseVO npcDA_right {
        get { return GetParameter<BaseVO>("npcDA_right"); }
        set { SetParameter("npcDA_right", value); }
    }

    public float limitTime {
        get { return GetParameter<float>("limitTime"); }
        set { SetParameter("limitTime", value); }
    }

    /// <summary>
    /// Min and max are stored as separate entries, and nothing here checks that min is not above
    /// max.
    /// </summary>
    public int roundRangeMax {
        get { return GetParameter<int>("roundRangeMax"); }
        set { SetParameter("roundRangeMax", value); }
    }

    public int roundRangeMin {
        get { return GetParameter<int>("roundRangeMin"); }
        set { SetParameter("roundRangeMin", value); }
    }

    public int targetRangeMax {
        get { return GetParameter<int>("targetRangeMax"); }
        set { SetParameter("targetRangeMax", value); }
    }

    public int targetRangeMin {
        get { return GetParameter<int>("targetRangeMin"); }
        set { SetParameter("targetRangeMin", value); }
    }
}
