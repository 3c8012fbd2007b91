/*
 * Stores mini-game settings as named entries in the EventData parameter store: a game type, a time
 * limit, a preTime value and a round-count range bounded by roundRangeMin and roundRangeMax.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGameSettingData_type5 : EventData
{
	public int gameType
	{
		set { SetParameter("gameType", value); }
		get { return GetParameter<int>("gameType"); }
	}

	public float limitTime
	{
		set { SetParameter("limitTime", value); }
		get { return GetParameter<float>("limitTime"); }
	}

	public float preTime
	{
		set { SetParameter("preTime", value); }
		get { return GetParameter<float>("preTime"); }
	}

	public int roundRangeMax
	{
		set { SetParameter("roundRangeMax", value); }
		get { return GetParameter<int>("roundRangeMax"); }
	}

	public int roundRangeMin
	{
		set { SetParameter("roundRangeMin", value); }
		get { return GetParameter<int>("roundRangeMin"); }
	}
}
