/*
 * Holds a list of station entries and an optional team-travel record, and saves both to one JSON
 * object. A missing travel record is saved as the text "-1" and read back as no record. CleanUp
 * calls CleanUp on every station and on the travel record before dropping them.
 */
using System.Collections.Generic;

public class GameStationData : BaseVO
{
	public List<StationInfoData> stationList;

	public TeamtravelData travelDA;

	public GameStationData()
	{
		stationList = new List<StationInfoData>();
	}

	public override void CleanUp()
	{
		base.CleanUp();
		if (stationList != null)
		{
			foreach (StationInfoData station in stationList)
			{
				station.CleanUp();
			}
			stationList.Clear();
			stationList = null;
		}
		if (travelDA != null)
		{
			travelDA.CleanUp();
			travelDA = null;
		}
	}

	public bool HasTeamtravel()
	{
		return travelDA != null;
	}

	public override string DecodeJson()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("stationList", DecodeJsonList(stationList));
		// "-1" marks the absence of a travel record, and EncodeDic checks for this same text.
		if (travelDA == null)
		{
			dictionary.Add("travelDA", "-1");
		}
		else
		{
			dictionary.Add("travelDA", travelDA.DecodeJson());
		}
		return LitJson.JsonMapper.ToJson(dictionary);
	}

	public override void EncodeJson(string jsonData)
	{
		Dictionary<string, string> data = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(jsonData);
		EncodeDic(data);
	}

	public override void EncodeDic(Dictionary<string, string> data)
	{
		// The station list is replaced by a newly parsed list. travelDA is built only when the
		// saved value is not the "-1" marker.
		stationList = GameDataUtility.EncodeJsonList<StationInfoData>(data["stationList"]);
		if (data["travelDA"] != "-1")
		{
			travelDA = new TeamtravelData();
			travelDA.EncodeJson(data["travelDA"]);
		}
	}
}
